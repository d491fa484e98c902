/*
 * Shows the icon for a shop offer. Init walks the serialized variants and assigns the sprite of
 * the first one whose ID matches; if nothing matches, the current sprite stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class InappShopOffer : MonoBehaviour
{
    [SerializeField]
    private Image _iconImage;
    [SerializeField]
    private IconVariants[] _icons;

	public void Init(string id)
    {
		for (int i = 0; i < _icons.Length; i++)
        {
			if (_icons[i].ID.Equals(id))
            {
				_iconImage.sprite = _icons[i].IconImage;
				break;
            }
        }
    }

    [System.Serializable]
    private struct IconVariants
    {
        public string ID;
        public Sprite IconImage;
    }
}
