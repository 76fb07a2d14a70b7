/*
 * Fills an about-us screen from CPDataManager.Data.aboutUs, which every fill method reads.
 * FillUIWithBackendData is the entry point and runs in a fixed order. It first switches on the
 * optional blocks listed by name, then fills the header, the connect block with its generated
 * social buttons, the learn-more, newsletter and rate-us blocks, and finally the footer. Two
 * static flags gate the work. Texts are written only when
 * CPBackendData.Instance.IsLocalBackendData is false; otherwise the texts already on the UI stay.
 * Block sprites and social button data are set only when CPDataManager.ImagesHasBeenLoaded is
 * true. The serializable classes below group the scene references that each block needs.
 */
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.CrossPromotion.Data;
using System;
using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.CrossPromotion;


namespace DRATEREX.CrossPromotion
{
	public class CPAboutUsDataManager : MonoBehaviour
	{

		#region Variables

		[SerializeField]
		private RectTransform aboutUsContent;
		/// <summary>
		/// FillConnectWithPandaBlock raises its top padding to 710 when at least one social link
		/// exists.
		/// </summary>
		[SerializeField]
		private VerticalLayoutGroup connectWithPandaVerticalLayoutGroup;

		[Space(10f)]
		[Header("Top Banner")]
		[Space(10f)]
		[SerializeField]
		private Image headerImage;
		[SerializeField]
		private Image headerBGColor;
		[SerializeField]
		private Text headerImageText;

		[Space(10f)]
		[SerializeField]
		private CPAboutUSConnectWithPandaBlockVisual connectWithPandaBlock;
		[SerializeField]
		private CPAbaoutUSLearnMoreAboutZenleTixBlockVisual learnMoreAboutPandaBlock;
		[SerializeField]
		private CPVisualNewsletterBlock newsletterBlock;
		[SerializeField]
		private CPDataRateUsBlock rateUsBlock;
		[SerializeField]
		private CPAbaoutUSFooterVisual footer;

		/// <summary>
		/// Receives the build string composed by UpdateCommitID.
		/// </summary>
		[Space(10f)]
		[Header("Infromation PopUp")]
		[Space(10f)]
		[SerializeField]
		private Text informationCommitText;


		#endregion

		/// <summary>
		/// Returns a copy of the color with alpha forced to 255, so backend colors always render
		/// opaque; for example (10, 20, 30, 0) comes back as (10, 20, 30, 255). Color32 is a
		/// struct, so the caller's value is not changed.
		/// </summary>
		public Color32 SetColor(Color32 colorToSet)
		{
			Color32 color;

			color = new Color32();

			color = colorToSet;

			color.a = 255;

			return color;
		}

		/// <summary>
		/// Joins four build fields with underscores, in the order commit ID, Unity version,
		/// platform, bundle version.
		/// </summary>
		public void UpdateCommitID()
		{
			informationCommitText.text = DPBase.Instance.RuntimeCoreData.buildInformationData.commitID + "_" + DPBase.Instance.RuntimeCoreData.buildInformationData.unityVerison + "_" + DPBase.Instance.RuntimeCoreData.buildInformationData.platform + "_" + DPBase.Instance.RuntimeCoreData.buildInformationData.bundleVersion ;
		}

		public void FillUIWithBackendData()
		{
			// Runs first so that the blocks named in aboutUsBlocks are active before their
			// contents are filled.
			CheckToEnableBlocks ();

			if (!CPBackendData.Instance.IsLocalBackendData) 
			{
				headerImageText.text = CPDataManager.Data.aboutUs.headerImageTitle;
			}
				
			// Unlike the block sprites, the header sprite is assigned without checking
			// ImagesHasBeenLoaded.
			headerImage.sprite = CPDataManager.Data.aboutUs.headerSprite;

			headerBGColor.color = SetColor (CPDataManager.Data.aboutUs.headerBackgroundColor);

			FillConnectWithPandaBlock ();

			LearnMoreAboutZenleTixBlock (CPDataManager.Data.aboutUs.learnMoreAboutBlock);
			FillNewsletterBlock (CPDataManager.Data.aboutUs.newsletterBlock);
			FillRateUsBlock (CPDataManager.Data.aboutUs);

			FillFooter ();
		}

		/// <summary>
		/// Writes the connect-block texts, then rebuilds one button per social link from the
		/// template button under panelForSocialMediaButtons.
		/// </summary>
		private void FillConnectWithPandaBlock()
		{
			if (!CPBackendData.Instance.IsLocalBackendData) 
			{
				connectWithPandaBlock.conectWithPandaTitle.text = CPDataManager.Data.aboutUs.connectWithPandaTitle;
				connectWithPandaBlock.conectWithPandaDescription.text = CPDataManager.Data.aboutUs.connectWithPandaDescription;
				connectWithPandaBlock.privacyPolicyText.text = CPDataManager.Data.aboutUs.privacyPolicy.buttonText;
				connectWithPandaBlock.supportText.text = CPDataManager.Data.aboutUs.support.buttonText;
				connectWithPandaBlock.informationText.text = CPDataManager.Data.aboutUs.information.informationText;
			}

			DPLogger.Log(typeof(CPAboutUsDataManager).Name, "CP AboutUs: Social media links: " + CPDataManager.Data.aboutUs.socialLinks.Count);

			if (CPDataManager.Data.aboutUs.socialLinks.Count > 0) 
			{
				connectWithPandaVerticalLayoutGroup.padding.top = 710;
			}

			// Buttons from an earlier call are destroyed and the list is cleared before the
			// rebuild, so repeated calls do not stack duplicates; Destroy takes effect at the end
			// of the frame, not inside the loop.
			foreach (GameObject go in connectWithPandaBlock.socialLinks) 
			{
				Destroy (go);
			}

			connectWithPandaBlock.socialLinks.Clear ();

			foreach(CPDataSocialLink link in CPDataManager.Data.aboutUs.socialLinks)
			{
				// Each link gets a clone of the template, and the clone is activated below, so the
				// template itself can stay inactive.
				GameObject socialMediaButton = GameObject.Instantiate (connectWithPandaBlock.defaultSocialMediaButton);

				socialMediaButton.transform.SetParent (connectWithPandaBlock.panelForSocialMediaButtons);

				// If images are not loaded yet, the button is still created and shown, but without
				// a sprite or URL.
				if (CPDataManager.ImagesHasBeenLoaded) 
				{
					socialMediaButton.GetComponent<CpAboutUsSocialMediaButton> ().SetData (link.socialImageSprite, link.url);
				}

				// SetParent keeps world position by default, which can leave an unexpected scale
				// and depth, so local scale is reset to one and local z is set to 1 while local x
				// and y are kept.
				socialMediaButton.GetComponent<RectTransform> ().localScale = Vector3.one;
				socialMediaButton.GetComponent<RectTransform> ().localPosition = new Vector3 (socialMediaButton.GetComponent<RectTransform> ().localPosition.x, socialMediaButton.GetComponent<RectTransform> ().localPosition.y, 1f);
				socialMediaButton.SetActive (true);

				connectWithPandaBlock.socialLinks.Add (socialMediaButton);
			}	
		}


		/// <summary>
		/// Writes only the texts; the block's learnMoreAboutUsButtonURL field is not touched here.
		/// </summary>
		private void LearnMoreAboutZenleTixBlock(CPDataLearnMoreAboutBlock learnMoreAboutBlock)
		{
			if (!CPBackendData.Instance.IsLocalBackendData) 
			{
				learnMoreAboutPandaBlock.learnMoreAboutUsTitle.text = learnMoreAboutBlock.learnMoreAboutUsTitle;
				learnMoreAboutPandaBlock.learnMoreAboutUsDescription.text = learnMoreAboutBlock.learnMoreAboutUsDescription;
				learnMoreAboutPandaBlock.learnMoreAboutUsButtonTxt.text = learnMoreAboutBlock.learnMoreAboutUsButtonText;
			}
		}

		/// <summary>
		/// The parameter shares its name with the field: "this.newsletterBlock" is the scene visual
		/// and the bare name is the data. The button color is read through CPDataManager.Data,
		/// which is the same object at the only call site.
		/// </summary>
		private void FillNewsletterBlock(CPDataNewsletterBlock newsletterBlock)
		{
			if (CPDataManager.ImagesHasBeenLoaded) 
			{
				this.newsletterBlock.frontImage.sprite = newsletterBlock.frontSprite;
				this.newsletterBlock.buttonColor.color = SetColor (CPDataManager.Data.aboutUs.newsletterBlock.buttonColor);
				this.newsletterBlock.bgImage.sprite = newsletterBlock.bgSprite;
			}

			if (!CPBackendData.Instance.IsLocalBackendData) 
			{
				this.newsletterBlock.buttonText.text = newsletterBlock.buttonText;
				this.newsletterBlock.newsletterTitle.text = newsletterBlock.newsletterTitle;
				this.newsletterBlock.newsletterDescription.text = newsletterBlock.newsletterDescription;
			}
		}

		/// <summary>
		/// Same pattern as FillNewsletterBlock: sprites and the opaque button color wait for loaded
		/// images, and texts wait for non-local data.
		/// </summary>
		private void FillRateUsBlock(CPDataAboutUs dataAboutUs)
		{
			if (CPDataManager.ImagesHasBeenLoaded) 
			{
				rateUsBlock.frontImage.sprite = dataAboutUs.rateUsBlock.frontSprite;
				rateUsBlock.buttonColor.color = SetColor (CPDataManager.Data.aboutUs.rateUsBlock.buttonColor);
				rateUsBlock.bgImage.sprite = dataAboutUs.rateUsBlock.bgSprite;
			}

			if (!CPBackendData.Instance.IsLocalBackendData) 
			{
				rateUsBlock.buttonText.text = dataAboutUs.rateUsBlock.buttonText;
				rateUsBlock.rateUsTitle.text = dataAboutUs.rateUsBlock.rateUsTitle;
				rateUsBlock.rateDescription.text = dataAboutUs.rateUsBlock.rateUsDescription;	
			}
		}

		private void FillFooter()
		{
			if (!CPBackendData.Instance.IsLocalBackendData) 
			{
				footer.footerText.text = CPDataManager.Data.aboutUs.footer.footerText;
			}

			// The footer background color is applied in both data modes and always made opaque.
			footer.footerBGColor.color = SetColor (CPDataManager.Data.aboutUs.footer.footerBGColor);
		}


		/// <summary>
		/// Compares each listed name with the enum name case-insensitively, so "newsletterblock"
		/// and "NEWSLETTERBLOCK" both switch on the newsletter block. Unknown names are ignored,
		/// and this method only activates blocks; it never deactivates them.
		/// </summary>
		private void CheckToEnableBlocks()
		{
			foreach (var blockData in CPDataManager.Data.aboutUs.aboutUsBlocks) 
			{
				if (blockData.ToLower() == AboutUsBlockType.NewsletterBlock.ToString().ToLower()) 
				{
					newsletterBlock.BlockObject.SetActive (true);
				}
				if (blockData.ToLower() == AboutUsBlockType.RateUsBlock.ToString().ToLower()) 
				{
					rateUsBlock.BlockObject.SetActive (true);
				}
			}
		}
	}

	#region Activities 

	/// <summary>
	/// Scene references for the connect block; socialLinks tracks the buttons created at runtime
	/// and is hidden from the Inspector.
	/// </summary>
	[System.Serializable]
	public class CPAboutUSConnectWithPandaBlockVisual
	{
		public Text privacyPolicyText;
		public Text supportText;
		public Text informationText;

		public Text conectWithPandaTitle;
		public Text conectWithPandaDescription;
		public Transform panelForSocialMediaButtons;
		public GameObject defaultSocialMediaButton;

		[HideInInspector]
		public List<GameObject> socialLinks = new List<GameObject>();
	}

	[System.Serializable]
	public class CPAbaoutUSLearnMoreAboutZenleTixBlockVisual
	{
		public Text learnMoreAboutUsTitle;
		public Text learnMoreAboutUsDescription;
		public Text learnMoreAboutUsButtonTxt;
		public Text learnMoreAboutUsButtonURL;
	}

	/// <summary>
	/// Shared base for the newsletter and rate-us visuals: CheckToEnableBlocks activates
	/// BlockObject, and the images receive the sprites and the button color.
	/// </summary>
	[System.Serializable]
	public class CPAbaoutUSBlockVisual
	{
		public GameObject BlockObject;
		public Text buttonText;
		public Image frontImage;
		public Image buttonColor;
		public Image bgImage;	
	}

	[System.Serializable]
	public class CPVisualNewsletterBlock : CPAbaoutUSBlockVisual
	{
		public AboutUsBlockType aboutUsBlockType;
		public Text newsletterTitle;
		public Text newsletterDescription;
	}
		
	[System.Serializable]
	public class CPDataRateUsBlock :CPAbaoutUSBlockVisual
	{
		public Text rateDescription;
		public Text rateUsTitle;
	}
	#endregion

	#region Footer

	[System.Serializable]
	public class CPAbaoutUSFooterVisual
	{
		public Text footerText;
		public Image footerBGColor;
	}
	#endregion
}
