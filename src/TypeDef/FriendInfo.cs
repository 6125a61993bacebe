/*
 * Holds one friend's profile and guardian battle data; RequestFriendInfo adds an expiry time to
 * the same fields.
 */
using UnityEngine;
using System;

namespace TypeDef 
{
	public class FriendInfo
	{
		public string userUID;
		public string nickname;
		public string charName;
		public ECharacterJob charJob;
		public int charLevel;
		public DateTime lastPlayDate;
		public bool  sendableJewel;
		public bool  isNew;
		public string clearStage;
		
		public NetParam.GBattleUser gBattleInfo;
	}
	
	public class RequestFriendInfo : FriendInfo
	{
		public DateTime expireAt;          // 만료일시
	}
}
