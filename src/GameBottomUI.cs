using System.Collections;
using UnityEngine;

/// <summary>
/// Bottom HUD: the character's HP gauge and label.
/// </summary>
public class GameBottomUI : MonoBehaviour {

	[SerializeField] private UISprite _hpGauge;
	[SerializeField] private UILabel _hpLabel;
	// Gauge fill per second while gliding.
	[SerializeField] private float _hpGlideSpeed = 1f;

	/// <summary>
	/// Sets the gauge to curHP / maxHP, at once or gliding over the next frames.
	/// </summary>
	public void ChangeUIHP(float maxHP, float curHP, bool glide) {
		float fill = curHP / maxHP;
		_hpLabel.text = string.Format("{0}/{1}", Mathf.CeilToInt(curHP), Mathf.CeilToInt(maxHP));
		StopCoroutine("GlideHP");
		if(glide) { StartCoroutine("GlideHP", fill); }
		else { _hpGauge.fillAmount = fill; }
	}

	IEnumerator GlideHP(float fill) {
		while(_hpGauge.fillAmount != fill) {
			_hpGauge.fillAmount = Mathf.MoveTowards(_hpGauge.fillAmount, fill, _hpGlideSpeed * Time.deltaTime);
			yield return null;
		}
	}
}
