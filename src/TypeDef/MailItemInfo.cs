/*
 * Holds one mail entry with its times, an attached product and count, and a new flag.
 */
using UnityEngine;
using System;


namespace TypeDef 
{
	public class MailItemInfo {
		public string mailID;
		public string sender;
		public string body;
		public DateTime sentDate;
		public DateTime expiresAt;
		public EProductType attachProduct;
		public string attachProductStr;
		public int attachCount;
		public bool isNew;
	}
}
