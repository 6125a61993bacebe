using UnityEngine;

/// <summary>
/// Fades a white full-screen sprite's alpha towards 1 (out) or 0 (in) at a speed per second.
/// </summary>
public class ScreenFadeInOut : MonoBehaviour {

	static public ScreenFadeInOut Instance { get; private set; }

	[SerializeField] private UISprite _whiteSprite;

	private float _targetAlpha;
	private float _speed;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	public void FadeOutWhite(float speed) {
		_targetAlpha = 1f;
		_speed = speed;
	}

	public void FadeInWhite(float speed) {
		_targetAlpha = 0f;
		_speed = speed;
	}

	void Update() {
		_whiteSprite.alpha = Mathf.MoveTowards(_whiteSprite.alpha, _targetAlpha, _speed * Time.deltaTime);
	}
}
