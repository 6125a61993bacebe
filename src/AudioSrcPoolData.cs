using UnityEngine;

// AudioSrc를 위한 사운드 풀.
// 스타트 기준으로 오디오 볼륨 재계산하는 갱신 기능이 있다.
public class AudioSrcPoolData {
	public AudioSource audioSrc;	// 오디오 소스 컴포넌트
	/// <summary>
	/// Holds the time this source started playing.
	/// </summary>
	public float startTime;		// 오디오 재생 시작 시간
}
