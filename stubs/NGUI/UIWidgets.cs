// Stand-in for NGUI: UIWidget, UISprite, UILabel, UIAtlas.
using UnityEngine;

// Sprite atlas; only compared and assigned by reference.
public class UIAtlas : MonoBehaviour {
}

public class UIWidget : MonoBehaviour {
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth = 0;

	public Color color {
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha {
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth {
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Snaps the local position to whole pixels and the scale to unit size (keeping flips), as NGUI does.
	public virtual void MakePixelPerfect() {
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}

public class UISprite : UIWidget {
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas {
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName {
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// Kept within 0..1 as in NGUI.
	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UILabel : UIWidget {
	[SerializeField] string mText = "";

	public string text {
		get { return mText; }
		set { mText = value; }
	}
}
