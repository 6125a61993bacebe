// Stand-in for 2D Toolkit: tk2dBaseSprite, tk2dSprite, tk2dTiledSprite, tk2dSpriteCollectionData.
using UnityEngine;

// Keeps its tint and the name of the sprite shown; bounds come from a serialized size.
public class tk2dBaseSprite : MonoBehaviour {
	[SerializeField] protected Color _color = Color.white;
	[SerializeField] protected string _spriteName;
	[SerializeField] protected Vector2 _size = Vector2.one;	// untrimmed size in local units

	public Color color {
		get { return _color; }
		set { _color = value; }
	}

	// There is no sprite collection to look the name up in, so every name is accepted.
	public bool SetSprite(string spriteName) {
		_spriteName = spriteName;
		return true;
	}

	// Local bounds centred on the sprite's pivot.
	public virtual Bounds GetUntrimmedBounds() {
		return new Bounds(Vector3.zero, new Vector3(_size.x, _size.y, 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

// Tiled sprite sized in pixels.
public class tk2dTiledSprite : tk2dBaseSprite {
	[SerializeField] Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions {
		get { return _dimensions; }
		set { _dimensions = value; }
	}

	// Bounds size = dimensions / tk2dCameraSettings.pixelsPerMeter (100 pixels per world unit),
	// centred on the pivot.
	public override Bounds GetUntrimmedBounds() {
		float ppm = tk2dCameraSettings.pixelsPerMeter;
		return new Bounds(Vector3.zero, new Vector3(_dimensions.x / ppm, _dimensions.y / ppm, 0f));
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour {
}
