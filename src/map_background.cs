/*
 * Map background piece with lazily cached components and geometry. Its visible check also switches
 * its RawImage on or off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class map_background : MonoBehaviour {
	RectTransform _rectTransform;
	public RectTransform rectTransform {
		get {
			if (_rectTransform == null) {
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	Vector3[] _corners;

	Vector3[] corners {
		get {
			if (_corners == null) {
				_corners = new Vector3[4];
				// World corners are captured once, on first access, so any later move or resize of
				// the rect is not reflected.
				rectTransform.GetWorldCorners(_corners);
			}
			return _corners;
		}
	}
	IEnumerable<float> _poses;
	public IEnumerable<float> poses {
		get {
			if (_poses == null) {
				// A deferred query over the cached array that yields the x of each of the four
				// corners.
				_poses = corners.Select(corner => corner.x);
			}
			return _poses;
		}
	}

	RawImage _rawImage;
	public RawImage rawImage {
		get {
			if (_rawImage == null) {
				_rawImage = GetComponent<RawImage>();
			}
			return _rawImage;
		}
	}

	public data_place_element place;

	public Dimension_Type target_Dimension;
	public bool visible {
		get {
			// Visible when there is no place or the place is visible, and the player is in the
			// target dimension. Reading it enables or disables the RawImage as a side effect.
			bool active = (place == null || place.isVisible) && player.ins.dimension.is_in_target_dimension(target_Dimension);
			rawImage.enabled = active;
			return active;
		}
	}

}
