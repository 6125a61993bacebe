/*
 * Holds a stage's clear score and, per stage level, its success rate, play speed and two star
 * flags.
 */
using UnityEngine;

namespace TypeDef
{
	public class StageClearInfo
	{
		public int			  stageClearScore;
		public GradeInfo[]    gradeInfos;
		
		public class GradeInfo
		{
			public EStageLevel   stageLevel;
			public double        stageSuccessRate;
			public int           playSpeed;
			public bool          stageStar1;
			public bool          stageStar2;
		}
	}
}
