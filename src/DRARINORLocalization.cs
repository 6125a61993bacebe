/*
 * Keeps the UI sprite and label on this object in step with the player's language setting. Awake
 * splits the sprite name into a base and a two-character language suffix, and picks up the label
 * only when a string ID is set. Update checks the player's language each frame, and
 * OnChangedLanguage rebuilds the sprite name from the base plus the current suffix and looks the
 * label text up again.
 */
using UnityEngine;

public class DRARINORLocalization : MonoBehaviour
{
	[SerializeField]
	string _stringID;

	UISprite _targetSprite;
	UILabel _targetLabel;

	string _spriteName;
	string _preString;
	string _postString;

	/// <summary>
	/// Stays MAX until a language is read; any difference from the player's setting makes Update
	/// refresh.
	/// </summary>
	TypeDef.ELanguageType _currentLangType = TypeDef.ELanguageType.MAX;

	void Awake()
	{
		_targetSprite = this.GetComponent<UISprite>();
		if(_targetSprite != null)
		{
			string spriteName = _targetSprite.spriteName;
			
			// The last two characters are taken as the language code, so a name such as icon_XX
			// keeps the base icon_.
			string currentLangString = spriteName.Substring(spriteName.Length - 2);
			_currentLangType = ConstVar.toLanguageType (currentLangString);
			_spriteName = spriteName.Substring(0, spriteName.Length - 2);
		}

		if(!string.IsNullOrEmpty(_stringID))
		{
            _stringID = _stringID.Trim();

			_targetLabel = this.GetComponent<UILabel>();
		}

		OnChangedLanguage();
	}

	void Update()
	{
		if(_currentLangType != SingletonBase<PlayInfomation>.Instance.languageType)
		{
			OnChangedLanguage();
		}
	}

	private void OnChangedLanguage()
	{
		_currentLangType = SingletonBase<PlayInfomation>.Instance.languageType;

		if(_targetSprite != null)
		{
            if (_targetSprite.atlas != SingletonBase<PlayInfomation>.Instance.topmostUI.currentAtlas)
            {
                _targetSprite.atlas = SingletonBase<PlayInfomation>.Instance.topmostUI.currentAtlas;
            }

			_targetSprite.spriteName = _spriteName + ConstVar.toLanguageTypeString(_currentLangType);
			_targetSprite.MakePixelPerfect();
		}

		if(_targetLabel != null)
		{
			// Null pre or post strings concatenate as empty, so a plain lookup needs neither.
			_targetLabel.text = _preString + SingletonBase<DataManager>.Instance.stringTable[_stringID] + _postString;
		}
	}

	public void ChangeStringID(string inStringID, string preString = null, string postString = null)
	{
        if (!string.IsNullOrEmpty(inStringID))
        {
            inStringID = inStringID.Trim();
        }

		_stringID = inStringID;
		_preString = preString;
		_postString = postString;

		// Awake fetches the label only when an ID was set in the inspector, so it is fetched here
		// for objects that start without one.
		if(_targetLabel == null)
		{
			_targetLabel = this.GetComponent<UILabel>();
		}

		OnChangedLanguage();
	}

	public void ChangeSprite(string spriteName)
	{
		if(!string.IsNullOrEmpty(spriteName))
		{
			// The suffix is only stripped here; OnChangedLanguage then replaces the language with
			// the player's current one.
			string currentLangString = spriteName.Substring(spriteName.Length - 2);
			_currentLangType = ConstVar.toLanguageType (currentLangString);
			_spriteName = spriteName.Substring (0, spriteName.Length - 2);

			if(_targetSprite == null)
			{
				_targetSprite = this.GetComponent<UISprite>();
			}
			
			OnChangedLanguage();
		}
	}
}
