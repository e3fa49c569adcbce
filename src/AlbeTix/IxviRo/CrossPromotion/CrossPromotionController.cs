using UnityEngine;

namespace AlbeTix.IxviRo.CrossPromotion
{
	/// <summary>
	/// The cross-promotion bubble: image and button sit on a child object that is shown while an ad
	/// is on screen. Bubble mode ends when the bubble closes or leaves with its level.
	/// </summary>
	public class CrossPromotionController : MonoBehaviour {

		public GUITexture m_image;
		public Button m_button;

		private CrossPromotionAd m_ad;

		void Start()
		{
			m_image.gameObject.SetActive(false);
			m_button.Click += ButtonClick;

			if(CrossPromotionManager.GetInstance() != null)
			{
				CrossPromotionManager.GetInstance().GetNextAd(ShowAd);
			}
		}

		private void ShowAd(CrossPromotionAd ad)
		{
			m_ad = ad;
			m_image.texture = ad.Image;
			m_image.gameObject.SetActive(true);

			CrossPromotionManager.GetInstance().isInBubbleMode = true;
		}

		private void ButtonClick(Button button, Vector3 pointer)
		{
			Application.OpenURL(m_ad.Link);
		}

		public void OnBackgroundTouch()
		{
			m_image.gameObject.SetActive(false);
		}

		public void OnBackgroundRelease()
		{
			CrossPromotionManager.GetInstance().isInBubbleMode = false;
		}

		void OnDestroy()
		{
			if(m_ad != null)
			{
				OnBackgroundRelease();
			}
		}
	}
}
