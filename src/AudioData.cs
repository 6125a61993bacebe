using UnityEngine;

// 재생이 필요한 사운드 볼륨, 클립 정보
[System.Serializable]
public class AudioData {
	/// <summary>
	/// When true, sounds already playing should stop before these clips play.
	/// </summary>
	public bool stopPlayedSound;												// 이 사운드 클립을 플레이 하기전 재생되고 있는 사운드를 정지해야하는지?
	public bool loop;															// 재생되는 동안 반복인지
	public float volume;														// 볼륨
    public AudioClip[] audioClips;												// 재생할 오디오 클립
};
