/*
 * Drives the package browser: a single instance, published through Instance, opens and closes
 * showcase or preview pages for picture sets, keeps the game buttons and difficulty in step with
 * the selected picture and mode, and routes download, purchase, offer and rewarded-video requests.
 * Page changes are guarded by two flags: locked is set when a show or hide starts and cleared by
 * OnPageShown or OnPageHidden, while packagesVisible drops on show and returns on hide.
 * PackageCanBeChanged is therefore true only between transitions, with the package list visible.
 * Other UI is reached mostly through BroadcastMessage, and the static helpers do nothing unless
 * the instance exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DialogBox;
using DLC;
using DLC.Purchases;
using Soomla.Store;
using UnityEngine;

[RequireComponent(typeof(PackageSelectorBuilder))]
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Page currently shown; replaced by ShowPage, which destroys the previous page when its code
	/// differs.
	/// </summary>
	private PageBehaviour activePage;
	private UIToggle[] modeTogglers;
	/// <summary>
	/// Set while a page show or hide is in progress; ShowPage and HidePage do nothing while it is
	/// set.
	/// </summary>
	private bool locked;
	public static UIManager Instance = null;
	private PreloaderBehavior preloader;
	/// <summary>
	/// Mode of the last started game, loaded from settings in Awake and saved again by StartGame;
	/// OnScrollerPositionChanged falls back to it when the picture has no started mode.
	/// </summary>
	private int lastUsedMode;
	[SerializeField]
	private GameButtonsBehavior gameButtonsHelper;
	public ModeToggleBehavior[] modeSelectors;
	/// <summary>
	/// Cleared in OnDestroy together with Instance; Available and TransmitMessage require both.
	/// </summary>
	private static bool _isAvailable;
	private DialogBoxBehaviour dialogBox;
	public PreviewButtonBehavior PreviewButton;
	public MusicButtonBehaviourNGUI musicPlayer;
	/// <summary>
	/// Interceptor panel currently shown, if any; HideInterceptorsPanel destroys it and clears this
	/// reference.
	/// </summary>
	private GameObject _activeInterceptor;
	private GameObject _interceptorPrefab;
	private GameObject _interceptorBannerPrefab;
	private GameObject _interceptorContainer;
	private GameObject _offerPrefab;
	private GameObject AddToFavouriteButton;
	/// <summary>
	/// False from the start of ShowPage until OnPageHidden, so packages can't be switched while a
	/// page is open.
	/// </summary>
	private bool packagesVisible = true;
	/// <summary>
	/// Cached PackageBehavior children, filled by UpdatePackageStorage and used by the static cover
	/// and archive helpers.
	/// </summary>
	private List<PackageBehavior> packagesStorage = new List<PackageBehavior>();

	/// <summary>
	/// Read by isUserCompleteSeeVideo: a completed video unlocks a picture only when this is set
	/// and matches the open page.
	/// </summary>
	public DLC.StoreOffer ConfirmedOffer;
	/// <summary>
	/// When true, PackageWasClicked may jump the new page to today's image of the day; cleared
	/// after each page open and set again when a different page replaces the active one or a reopen
	/// finishes.
	/// </summary>
	private bool needMoveToEnd = true;

	public PageBehaviour ActivePage
	{
		get
		{
			return activePage;
		}
	}

	public PreviewPageHelper previewPageHelper
	{
		get
		{
			return activePage.previewPageHelper;
		}
	}

	public bool PackageCanBeChanged
	{
		get
		{
			return !locked && packagesVisible;
		}
	}

	public static bool Available
	{
		get
		{
			return Instance != null && _isAvailable;
		}
	}

	/// <summary>
	/// Registers the singleton and loads the interceptor and offer prefabs, so the static helpers
	/// and panels can use them; the favourite button is looked up among children and given its
	/// disabled tint here.
	/// </summary>
	private void Awake()
	{
		AddToFavouriteButton = GetComponentInChildren<AddFavoriteButtonBehavior>().gameObject;
		AddToFavouriteButton.GetComponent<UIButton>().disabledColor = new Color(0.8f, 0.7f, 0.7f);

		Instance = this;
		_isAvailable = true;
		_interceptorPrefab = Resources.Load("Prefabs/InterceptContainer") as GameObject;
		_interceptorBannerPrefab = Resources.Load("Prefabs/InterceptBanner") as GameObject;
		_interceptorContainer = GameObject.Find("UI controlls");
		_offerPrefab = Resources.Load("Prefabs/Offer") as GameObject;
		lastUsedMode = SettingsManager.GetInt(SettingsManager.lastUsedMode);
	}

	/// <summary>
	/// Frees unused assets and finds the preloader by tag; StartGame depends on that preloader
	/// being found, since it calls preloader.ShowPreloader.
	/// </summary>
	private void Start()
	{
		GCCollector.GCCollect();

		modeTogglers = new UIToggle[4];

		Resources.UnloadUnusedAssets();
		initPreloader();
		musicPlayer.enabled = true;
		gameObject.AddComponent<AnimationLoader>();
	}

	private void OnDestroy()
	{
		_isAvailable = false;
		Instance = null;
	}

	/// <summary>
	/// On regaining focus, content is fetched again only when ContentLoader reports it as expired.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (focus && ContentLoader.IsExpired)
		{
			ContentLoader.Fetch();
		}
	}

	/// <summary>
	/// Static entry point for broadcasting into this object's hierarchy; does nothing while no
	/// available instance exists.
	/// </summary>
	public static void TransmitMessage(string message, System.Object arg, SendMessageOptions options)
	{
		if (_isAvailable && Instance != null)
		{
			Instance.BroadcastMessage(message, arg, options);
		}
	}

	public void CreateDialogBox()
	{
		if (dialogBox == null)
		{
			dialogBox = GeneratorBehaviour.CreatePurchaseBox(null);
		}
	}

	public void DestroyDialogBox()
	{
		if (dialogBox != null)
		{
			BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
			Destroy(dialogBox.gameObject);
		}
	}

	/// <summary>
	/// Shows the loading screen at once only when the page with this code is the one currently
	/// open.
	/// </summary>
	public static void NeedShowLoadingScreenImeediatly(string code)
	{
		if (Instance != null && Instance.activePage != null && Instance.activePage.code.Equals(code))
		{
			LoadingScreen.Instance.ShowLoadingScreenImmediately();
		}
	}

	public static void TransmitMessage(string message, System.Object arg)
	{
		if (_isAvailable && Instance != null)
		{
			Instance.BroadcastMessage(message, arg);
		}
	}

	/// <summary>
	/// In the My Images folder the gallery is asked whether game number index + 1 may start, so the
	/// picture at index 2 is checked as game 3; if not, the purchase flow runs and nothing else
	/// happens. Otherwise the mode is saved, the chosen picture becomes Content.LastUsed so the
	/// showcase can return to it, and a new game wipes the save before the preloader starts.
	/// </summary>
	public void StartGame(bool needStartNewGame)
	{
		GameState.isStartedNewGame = needStartNewGame;
		bool isMyImagesFolder = activePage.GetComponent<ShowcasePageBehaviour>().isMyImagesPackageActive;

		if (isMyImagesFolder && !GalleryPurchasedInfo.isNewGameAllowed(GameState.GetIndex() + 1))
		{
			PurchaseRequired();
			return;
		}
		FlurryLogger.LogPackageEventInFlurry(null, FlurryLogger.PackageEvent.START_PUZZLE);
		lastUsedMode = GameState.Mode;
		SettingsManager.SetInt(SettingsManager.lastUsedMode, lastUsedMode);
		Picture preferredPicture = Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex());
		Content.LastUsed = preferredPicture;
		if (needStartNewGame)
		{
			SaveGameManager.Reset();
		}
		preloader.ShowPreloader();
	}

	/// <summary>
	/// Called when a show transition ends; only the lock is released, and packagesVisible stays
	/// false while the page is open.
	/// </summary>
	public void OnPageShown()
	{
		locked = false;
	}

	/// <summary>
	/// Called when a hide transition ends; both flags are restored, and a preview page is destroyed
	/// here instead of being kept, with unused assets released.
	/// </summary>
	public void OnPageHidden()
	{
		locked = false;
		packagesVisible = true;
		if (activePage.GetType() == typeof(PreviewPageBehaviour))
		{
			Destroy(activePage.gameObject);
			Resources.UnloadUnusedAssets();
		}
	}

	public void PackageStatusChanged(PictureSet set)
	{
		BroadcastMessage("UpdatePackageStatus", set, SendMessageOptions.DontRequireReceiver);
	}
	#region SHOW_HIDE_MAIN_PAGE

	/// <summary>
	/// Ignored while a transition is running. Showing a page with a different code destroys the old
	/// one immediately, while reshowing the same code keeps it. Showcase pages restore the game
	/// index and build their preview page; preview pages pick an options panel state from the set's
	/// flags.
	/// </summary>
	public void ShowPage(PageBehaviour page, bool needShowPage = true)
	{
		if (!locked)
		{
			locked = true;
			packagesVisible = false;
			if (activePage != null && activePage.code != page.code)
			{
				needMoveToEnd = true;
				DestroyImmediate(activePage.gameObject);
				Resources.UnloadUnusedAssets();
			}

			activePage = page;
			if (activePage.GetType() == typeof(ShowcasePageBehaviour))
			{
				bool isMyImagesFolder = activePage.GetComponent<ShowcasePageBehaviour>().isMyImagesPackageActive;
				if (!isMyImagesFolder)
				{
					if (needShowPage)
					{
						activePage.GetComponent<ShowcasePageBehaviour>().ShowPage();
					}
					setGameIndex();
				}
				else
				{
					// An empty My Images folder plays a dedicated animation instead of showing the
					// showcase content.
					if (Content.MyImages.Size > 0)
					{
						activePage.GetComponent<ShowcasePageBehaviour>().ShowPage();
					}
					else
					{
						GetComponent<Animation>().Play("ShowcaseShowMyImages");
					}
					PlayMyImagesAnimation("ShowGalleryButtons");
					setGameIndex();
				}
				GameState.PictureSetAlias = page.code;
				PreviewButton.changeButtonSprites(false);
				activePage.createPreviewPage(isMyImagesFolder);
				activePage.previewPageHelper.changePreviewPageAlpha();
			}

			if (activePage.GetType() == typeof(PreviewPageBehaviour))
			{
				GetComponent<Animation>().Play("PreviewShow");
				PictureSet set = GetActivePageSet();
				bool isDownloadButtonState = false;
				// The checks below run in order and later ones overwrite earlier ones. Example: a
				// paid, purchasable, downloadable set with free pictures ends as TRY with the
				// download button on; without free pictures it ends as PURCHASE with the button
				// off; with SuppressStatusPaid, DOWNLOAD wins, with the button on only while the
				// archive is not downloaded or not unpacked.
				PreviewOptionsPanelBehaviour.PreviewOptionsPanelState state = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.DOWNLOAD;
				if (set != null)
				{
					// Image of the day that does not autoload; used below to force the DOWNLOAD
					// state.
					bool isImageOfTheDayOnETOP = (set.IsImageOfTheDay && !set.Autoload);
					if (set.CouldBeDownloaded)
					{
						isDownloadButtonState = true;
						if (set.IsPaid && set.CouldBePurchased)
						{
							state = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.TRY;
						}
					}
					if (set.CouldBePurchased && !set.HasFreePictures)
					{
						state = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.PURCHASE;
						isDownloadButtonState = false;
					}
					if (set.CouldBePurchased && set.SuppressStatusPaid)
					{
						isDownloadButtonState = set.Status == PictureSetStatus.NOT_DOWNLOADED || set.Status == PictureSetStatus.NOT_UNPACKED;
						state = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.DOWNLOAD;
					}
					if (isImageOfTheDayOnETOP && set.CouldBeDownloaded)
					{
						isDownloadButtonState = set.Status == PictureSetStatus.NOT_DOWNLOADED ||
												set.Status == PictureSetStatus.NOT_UNPACKED;
						state = PreviewOptionsPanelBehaviour.PreviewOptionsPanelState.DOWNLOAD;
					}
				}
				SetPreviewPageState(state, isDownloadButtonState);
			}
		}
	}

	/// <summary>
	/// Only lifts a fully transparent page to opaque; partial alpha values are left alone.
	/// </summary>
	private void ChangeActivePageAlpha(bool needShowPage)
	{
		if (activePage != null)
		{
			AnimatedAlpha animAlpha = activePage.GetComponent<AnimatedAlpha>();
			if (animAlpha.alpha == 0 && needShowPage)
			{
				animAlpha.alpha = 1;
			}
		}
	}

	public void PlayShowCaceAnimation(bool needPlayShowCaseAnimation)
	{
		if (needPlayShowCaseAnimation)
		{
			GetComponent<Animation>().Play("ShowcaseShow");
			ChangeActivePageAlpha(true);
		}
	}

	private void CreateVungleFailedDialogBox()
	{
		DialogBox.GeneratorBehaviour.CreateInfoDialogBox("Sorry, no video ad available for your country at this moment. Try again later.");
	}

	public void SetPreviewPageState(PreviewOptionsPanelBehaviour.PreviewOptionsPanelState previewPanelState, bool isDownloadButtonInteractable)
	{
		// Both messages reach every child implementing them; children without the method are
		// skipped.
		BroadcastMessage("SetPreviewOptionsPanelState", previewPanelState, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("SetDownloadButtonState", isDownloadButtonInteractable, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// If the last played picture belongs to this page, the scroller jumps to it and the game index
	/// becomes its position among available pictures; otherwise the index follows the scroller.
	/// Screens are one-based against indexes: available index 4 is screen 5.
	/// </summary>
	private void setGameIndex()
	{
		Picture tempPicture = Content.LastUsed;
		if (tempPicture != null && activePage.code == tempPicture.PictureSetAlias)
		{
			PictureSet tempPictureSet = Content.GetPictureSet(Content.LastUsed.PictureSetAlias);
			int availableIndex = tempPictureSet.GetPictureIndexInAvailables(tempPicture.IndexInPictureSet);
			this.gameObject.GetComponentInChildren<ScrollHorizontalSnap>().JumpToScreen(availableIndex + 1, false);
			GameState.SetIndex(availableIndex);
		}
		else
		{
			GameState.SetIndex(((activePage as ShowcasePageBehaviour).scrollSnap.CurrentScreen - 1));
		}
	}

	public void PlayMyImagesAnimation(string animName)
	{
		// The clip state is enabled on layer 1 with weight 0.2 instead of being played, so it
		// blends over the layer-0 animation rather than stopping it.
		var myImageAnimState = GetComponent<Animation>()[animName];
		myImageAnimState.layer = 1;
		myImageAnimState.enabled = true;
		myImageAnimState.weight = 0.2f;
	}

	/// <summary>
	/// Plays the hide animation matching the page kind; the back button is set to EXIT even when
	/// the call is ignored because of the lock or a missing page.
	/// </summary>
	public void HidePage()
	{
		if (!locked && activePage != null)
		{
			locked = true;
			if (activePage.GetType() == typeof(ShowcasePageBehaviour))
			{
				bool isMyImagesFolder = activePage.GetComponent<ShowcasePageBehaviour>().isMyImagesPackageActive;
				bool isNeedShowPreviewPage = false;
				if (previewPageHelper != null)
					isNeedShowPreviewPage = previewPageHelper.needShowPreviewPage;

				if (!isMyImagesFolder)
				{
					// The variant with buttons is used only when the preview page helper asks for
					// the preview page.
					GetComponent<Animation>().Play(isNeedShowPreviewPage ? "ShowcaseHide" : "ShowcaseHideWithoutButtons");
				}
				else
				{
					if (MyImagesGallery.Instance.isGalleryPanelShown)
					{
						MyImagesGallery.Instance.CloseGalleryPanel();
					}
					if (Content.MyImages.Size > 0)
					{
						GetComponent<Animation>().Play(isNeedShowPreviewPage ? "ShowcaseHide" : "ShowcaseHideWithoutButtons");
					}
					else
					{
						GetComponent<Animation>().Play("ShowcaseHideMyImages");
					}
					// Gallery buttons are hidden only if the My Images panel currently has any
					// visibility.
					if (PackageSelectorBuilder.instance.MyImagesPanel.GetComponent<UIWidget>().alpha > 0)
					{
						PlayMyImagesAnimation("HideGalleryButtons");
					}
				}
			}
			else
			{
				GetComponent<Animation>().Play("PreviewHide");
			}
		}
		BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.EXIT);
	}
	#endregion

	/// <summary>
	/// Screen numbers are one-based, so screen 3 selects available picture 2.
	/// </summary>
	public void OnScrollerPositionChanged(int scrollPos)
	{
		int mode = lastUsedMode;
		Picture selectedPicture = null;

		PictureSet activeSet = Content.GetActivePictureSet();
		int index = scrollPos - 1;
		selectedPicture = activeSet.GetAvailablePicture(index);

		if (selectedPicture != null)
		{
			bool isAlreadyPurchased = selectedPicture.IsFree
										|| activeSet.IsPaid && !activeSet.CouldBePurchased;
			// Walking modes from highest to lowest, the last match wins, so the lowest started
			// mode is chosen: with modes 1 and 3 started, mode becomes 1; with none, lastUsedMode
			// is kept.
			for (int i = GameState.TotalModes - 1; i >= 0; i--)
			{
				if (selectedPicture.GetStatus(i) == PictureStatusState.STARTED)
				{
					mode = i;
				}
			}
			GameState.SetIndex(index);
			GameState.PicturePackageAlias = selectedPicture.PictureSetAlias;
			GameState.Mode = mode;
			PuzzleDifficultySlider.Instance.ChangeDifficulty(mode);
			OnModeChanged();
		}
	}

	/// <summary>
	/// Game buttons show LOCKED unless the picture is free or its set is paid and can no longer be
	/// purchased; otherwise they show the picture's status and rotation setting for the current
	/// mode. A picture must exist at the current game index.
	/// </summary>
	public void OnModeChanged()
	{
		var tempPictureSet = Content.GetActivePictureSet();
		var selectedPicture = tempPictureSet.GetAvailablePicture(GameState.GetIndex());

		bool isAlreadyPurchased = selectedPicture.IsFree
										|| tempPictureSet.IsPaid && !tempPictureSet.CouldBePurchased;

		if (!isAlreadyPurchased)
		{
			gameButtonsHelper.UpdateGameButtonsStatus(PictureStatusState.LOCKED);
		}
		else
		{
			PictureStatusState status = selectedPicture.GetStatus(GameState.Mode);
			bool rotationState = selectedPicture.GetRotationState(GameState.Mode);

			gameButtonsHelper.UpdateGameButtonsStatus(status);
			gameButtonsHelper.RotationSlider.SetValue(rotationState);
		}
	}

	#region PreloaderWork
	private void initPreloader()
	{
		preloader = GameObject.FindGameObjectWithTag("Preloader").GetComponent<PreloaderBehavior>();
		Debug.Log("PRELOADER STATUS =" + preloader);
	}
	#endregion

	/// <summary>
	/// Returns null when no page is open.
	/// </summary>
	private PictureSet GetActivePageSet()
	{
		if (activePage != null)
		{
			return Content.GetPictureSet(activePage.code);
		}
		return null;
	}

	#region Downloading Request
	public void DownloadRequired()
	{
		if (activePage != null)
		{
			DownloadRequired(activePage.code);
		}
	}

	/// <summary>
	/// Null or empty aliases are ignored. The download animation and button disabling apply only to
	/// the open page, but the archive is requested for any alias.
	/// </summary>
	public void DownloadRequired(string alias)
	{
		if (!String.IsNullOrEmpty(alias))
		{
			if (activePage != null && alias == activePage.code)
			{
				BroadcastMessage("LaunchDownloadIconAnimation", SendMessageOptions.DontRequireReceiver);
				BroadcastMessage("SetDownloadButtonState", false, SendMessageOptions.DontRequireReceiver);
			}
			ContentLoader.RequestArchive(alias);
		}
	}
	#endregion

	#region Purchaising Request
	/// <summary>
	/// For Started and Completed the trading item comes from the selected picture's own set; My
	/// Images without an item falls back to the store's My Images item. The purchase button is
	/// disabled afterwards in every case.
	/// </summary>
	public void PurchaseRequired()
	{
		if (activePage != null)
		{
			Debug.Log("Purchase required: " + activePage.code);
			PictureSet ps = Content.GetPictureSet(activePage.code);
			Picture picture = ps.GetAvailablePicture(GameState.GetIndex());

			if (ps != null && !ps.Alias.Equals("Started") && !ps.Alias.Equals("Completed"))
			{
				if (ps != null && ps.TradingItem != null)
				{
					PurchaseRequired(ps.TradingItem);
				}
				else if (ps.Alias.Equals(Content.MyImages.Alias))
				{
					PurchaseRequired(Content.GetTradingItemByItemID(GoodOldPuzzlesStore.SET_MYIMAGES.ItemId));
				}
			}
			else if (picture != null && picture.PictureSet.TradingItem != null)
			{
				PurchaseRequired(picture.PictureSet.TradingItem);
			}
			BroadcastMessage("SetPurchaseButtonState", false, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Offers take precedence over interceptor banners; only when neither exists does the purchase
	/// box open directly.
	/// </summary>
	public void PurchaseRequired(TradingItem tradingItem)
	{
		var offers = Content.GetOffersFor(tradingItem.ItemID);
		if (offers.Count > 0)
		{
			ShowInterceptorPanel(offers);
			return;
		}

		var interceptors = Content.GetInterceptorsFor(tradingItem.ItemID);
		if (interceptors.Count > 0)
		{
			ShowInterceptorPanel(tradingItem, interceptors);
			return;
		}
		PurchaseRequestConfirmed(tradingItem);
	}

	public void PurchaseRequestConfirmed(TradingItem tradingItem)
	{
		// Any open interceptor panel is removed before the purchase box is created.
		HideInterceptorsPanel();
		GeneratorBehaviour.CreatePurchaseBox(tradingItem);
	}

	/// <summary>
	/// The favourite toggle and button are disabled for the My Images, Started and Completed
	/// aliases and enabled for every other alias.
	/// </summary>
	private void DisableAddToFavoriteButton(string alias)
	{
		UIButton uiButton = AddToFavouriteButton.GetComponent<UIButton>();
		bool isEnabled = !(Content.MyImages != null && alias.Equals(Content.MyImages.Alias)
						|| Content.Started != null && alias.Equals(Content.Started.Alias)
						|| Content.Completed != null && alias.Equals(Content.Completed.Alias));
		AddToFavouriteButton.GetComponent<UIToggle>().enabled = isEnabled;
		uiButton.isEnabled = isEnabled;
	}

	#endregion

	#region Vungle Request
	public static void PlayVungleVideo()
	{
		// The loading screen is shown first; without a rewarded-video updater it is hidden again
		// and an info dialog appears.
		LoadingScreen.Instance.ShowLoadingScreenImmediately();
		if (VideoRewardedUpdater.Instance != null)
		{
			VideoRewardedUpdater.Instance.changeVideo();
		}
		else
		{
			LoadingScreen.Instance.HideLoadingScreenImmediately();
			UIManager.Instance.CreateVungleFailedDialogBox();
		}
	}

	//AFTER SEE VIDEO
	public static void isUserCompleteSeeVideo(bool isCompleted)
	{
		Debug.Log("IS USER COMPLETED  SEE VIDEO = " + isCompleted);
		// Unlocks only when the video was completed, an offer is confirmed and the open page is
		// that offer's set or Started or Completed; any other case hides the loading screen and
		// shows the failure dialog.
		if (UIManager.Instance != null && UIManager.Instance.ConfirmedOffer != null && (UIManager.Instance.activePage.code.Equals(UIManager.Instance.ConfirmedOffer.PictureSet.Alias) || UIManager.Instance.activePage.code.Equals("Started") || UIManager.Instance.activePage.code.Equals("Completed")) && isCompleted)
		{
			PictureSet currentSet = Content.GetActivePictureSet();
			Picture picture = currentSet.GetAvailablePicture(GameState.GetIndex());
			picture.IsStrictlyFree = true;
			ContentLoader.Save();
			// Suppresses the image-of-the-day jump so the rebuilt page stays on the picture just
			// unlocked.
			UIManager.Instance.needMoveToEnd = false;
			UIManager.Instance.RebuildPackage(true);
		}
		else
		{
			LoadingScreen.Instance.HideLoadingScreenImmediately();
			if (UIManager.Instance != null)
			{
				UIManager.Instance.CreateVungleFailedDialogBox();
			}
		}

	}
	#endregion

	#region InterceptPanel
	/// <summary>
	/// The panel is added under the UI container fully transparent and handed its widget along with
	/// the banners; nothing happens if the container was not found in Awake.
	/// </summary>
	public void ShowInterceptorPanel(TradingItem tradingItem, List<StoreBanner> interceptors)
	{
		if (_interceptorContainer != null)
		{
			_activeInterceptor = NGUITools.AddChild(_interceptorContainer, _interceptorPrefab);
			UIWidget widget = _activeInterceptor.GetComponent<UIWidget>();
			widget.alpha = 0f;

			InterceptorBehaviour interceptor = _activeInterceptor.GetComponent<InterceptorBehaviour>();
			interceptor.DefaultItem = tradingItem;
			interceptor.AddBanners(interceptors, _interceptorBannerPrefab, widget);
		}
	}

	public void ShowInterceptorPanel(List<StoreOffer> offers)
	{
		if (_interceptorContainer != null)
		{
			_activeInterceptor = NGUITools.AddChild(_interceptorContainer, _interceptorPrefab);
			UIWidget widget = _activeInterceptor.GetComponent<UIWidget>();
			widget.alpha = 0f;

			InterceptorBehaviour interceptor = _activeInterceptor.GetComponent<InterceptorBehaviour>();
			// Offer variant: the default purchase button is removed so only the offers remain.
			interceptor.RemoveDefaultButton();
			interceptor.AddOffers(offers, _offerPrefab, widget);
		}
	}

	/// <summary>
	/// User-initiated close: unlike HideInterceptorsPanel, it also re-enables the purchase button
	/// and restores the reserved back-button state.
	/// </summary>
	public void CloseInterceptorsPanel()
	{
		HideInterceptorsPanel();
		BroadcastMessage("SetPurchaseButtonState", true, SendMessageOptions.DontRequireReceiver);
		BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
	}

	public void HideInterceptorsPanel()
	{
		NGUITools.Destroy(_activeInterceptor);
		_activeInterceptor = null;
	}
	#endregion

	#region Handle MarketEvents
	public static void HidePurchaseDialog(string productID)
	{
		if (Available)
		{
			Instance._hidePurchaseDialog(productID);
		}
	}

	private void _hidePurchaseDialog(string productID)
	{
		PictureSet picturSet = Content.GetPictureSetByProductID(productID);

		// Dialogs are hidden only when the product belongs to the open page's set.
		if (activePage != null && picturSet != null && activePage.code == picturSet.Alias)
		{
			BroadcastMessage("HideDialog", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void PurchaseCancelled()
	{
		BroadcastMessage("HideDialog", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("SetPurchaseButtonState", true, SendMessageOptions.DontRequireReceiver);
	}

	public void PurchaseCancelled(string productID)
	{
		Debug.Log("PRODUCT ID =" + productID);
		PictureSet picturSet = Content.GetPictureSetByProductID(productID);
		// NoButtonClicked is sent only if the cancelled product belongs to the open page's set.
		if (activePage != null && picturSet != null && activePage.code == picturSet.Alias)
		{
			BroadcastMessage("NoButtonClicked", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void PurchaseConfirmed(string productID)
	{
		StoreEventHandler.StartPurchase(productID);
		BroadcastMessage("SetPurchaseButtonState", true, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("HideDialog", SendMessageOptions.DontRequireReceiver);
	}
	#endregion

	#region Current collection changings
	/// <summary>
	/// Without a page nothing happens. A preview page, or a forced rebuild while packages can't be
	/// changed, is hidden and reopened by PageReopen behind the loading screen; otherwise only the
	/// game buttons are refreshed.
	/// </summary>
	public void RebuildPackage(bool needRebuild = false)
	{
		if (!activePage)
		{
			return;
		}

		if (activePage.GetType() != typeof(ShowcasePageBehaviour) || (needRebuild && !PackageCanBeChanged))
		{
			LoadingScreen.Instance.ShowLoadingScreen();
			HidePage();
			// Clears the lock HidePage just set, so the reopen can proceed once OnPageHidden
			// restores packagesVisible.
			locked = false;
			StartCoroutine(PageReopen(activePage.code, needRebuild));
		}
		else
		{
			OnModeChanged();
		}
	}

	private void DestroyActivePage()
	{
		if (activePage != null)
		{
			DestroyImmediate(activePage.gameObject, true);
		}
	}

	/// <summary>
	/// Polls every fixed update until packages can be changed, then reopens the same code. For a
	/// rebuild, the current screen is read from the first child's scroller and the page destroyed,
	/// so a fresh page is built at that screen. Exceptions are caught and dropped, and the loading
	/// screen is disabled either way.
	/// </summary>
	private IEnumerator PageReopen(string code, bool needRebuild)
	{
		while (!PackageCanBeChanged)
		{
			yield return new WaitForFixedUpdate();
		}

		// Trigger next page open
		try
		{
			int screen = 0;
			if (needRebuild)
			{
				screen = activePage.gameObject.transform.GetChild(0).GetComponent<ScrollHorizontalSnap>().CurrentScreen;
				DestroyActivePage();
			}
			PackageWasClicked(code, false, needRebuild, screen);
			needMoveToEnd = true;
		}
		catch (System.Exception)
		{
		}
		LoadingScreen.Instance.DisableLoadingScreen();
	}

	/// <summary>
	/// Ignored during transitions. Sets that are not regular, or already available, open a showcase
	/// page; others open a preview page, created on demand with all covers requested. Analytics,
	/// back-button state and the last package code are updated in both cases.
	/// </summary>
	public void PackageWasClicked(string code, bool initiatedByUser, bool needJumpToScreen = false, int ScreenPosition = 0)
	{
		if (!PackageCanBeChanged) { return; }
		PageBehaviour page = PackageSelectorBuilder.instance.getPageByCode(code);

		if (!Content.IsSetRegular(code) || Content.HasSetStatus(code, PictureSetStatus.AVAILABLE))
		{
			if (page == null)
			{
				page = PackageSelectorBuilder.instance.CreatePage<ShowcasePageBehaviour>(code).GetComponent<PageBehaviour>();
			}
			bool needShowPage = true;

			if (needMoveToEnd)
			{
				// A false result means the scroller already jumped to today's image, so ShowPage
				// skips showing the showcase content itself.
				needShowPage = MovePackageToEnd(code, page.gameObject);
			}
			needMoveToEnd = false;
			Instance.ShowPage(page, needShowPage);
			ResetLastUsedPicteSet(code);
		}
		else
		{
			// Lazy coveroad
			if (page == null)
			{
				page = PackageSelectorBuilder.instance.CreatePage<PreviewPageBehaviour>(code).GetComponent<PageBehaviour>();
				ContentLoader.RequestAllCovers(Content.GetPictureSet(code));
			}
			Instance.ShowPage(page, true);
		}
		FlurryLogger.currentAlias = code;
		FlurryLogger.LogCurrentPackageInFlurry(initiatedByUser);

		BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.EXIT_FROM_PACKAGE);
		PackageCodeKeeper.LastPackageCode = code;
		if (needJumpToScreen)
		{
			UIManager.TransmitMessage("ChangeCurrentScreen", ScreenPosition, SendMessageOptions.DontRequireReceiver);
		}
		DisableAddToFavoriteButton(code);
	}

	/// <summary>
	/// Skipped for Started and Completed. If the set holds today's image of the day and the last
	/// played picture isn't from this set, the scroller jumps to screen ImageFileIndex + 1 and
	/// false is returned. Any exception counts as no jump and returns true.
	/// </summary>
	private bool MovePackageToEnd(string code, GameObject page)
	{
		if (!"Started".Equals(code) && !"Completed".Equals(code))
		{
			try
			{
				PictureSet pictureSet = Content.GetPictureSet(code);
				List<Picture> pictureList = pictureSet.Pictures.ToList();
				var findPicture = pictureList.Find((picture) => picture.IsActiveTodayForImageOFTheDay);
				if (findPicture != null && (Content.LastUsed == null || (Content.LastUsed != null && !pictureSet.Alias.Equals(Content.LastUsed.PictureSetAlias))))
				{
					ScrollHorizontalSnap scrollHorizontalSnap = page.GetComponentInChildren<ScrollHorizontalSnap>();
					scrollHorizontalSnap.JumpToScreen(findPicture.ImageFileIndex + 1, true);

					return false;
				}
			}
			catch (Exception)
			{
			}
		}
		return true;
	}

	/// <summary>
	/// Runs after ShowPage has used Content.LastUsed to position the scroller; clearing it means
	/// the next open of this set follows the scroller instead.
	/// </summary>
	private void ResetLastUsedPicteSet(string code)
	{
		PictureSet pictureSet = Content.GetPictureSet(code);
		if (Content.LastUsed != null && pictureSet.Alias.Equals(Content.LastUsed.PictureSetAlias))
		{
			Content.LastUsed = null;
		}
	}
	#endregion

	#region Package Normal States
	/// <summary>
	/// The static cover and archive helpers reach only packages cached here, so this must run after
	/// package children exist.
	/// </summary>
	public void UpdatePackageStorage()
	{
		packagesStorage.Clear();
		PackageBehavior[] packageBehauours = GetComponentsInChildren<PackageBehavior>();
		for (int i = 0; i < packageBehauours.Length; i++)
		{
			packagesStorage.Add(packageBehauours[i]);
		}
	}

	/// <summary>
	/// Every cached package whose texture path equals the ready cover refreshes its sprite.
	/// </summary>
	public static void OnPackageCoverReady(string CoverPath)
	{
		if (Instance != null)
		{
			IEnumerable<PackageBehavior> packageBehauour = Instance.packagesStorage.FindAll((PackageBehavior value) =>
			{
				return value.getTexturePath() == CoverPath;
			});
			if (packageBehauour != null)
			{
				foreach (PackageBehavior package in packageBehauour)
				{
					package.UpdateCoverSprite();
				}
			}
		}
	}

	public static void StartDownloadingArchives(string alias)
	{
		if (Instance != null)
		{
			foreach (var package in Instance.packagesStorage)
			{
				package.StartArchiveDownload(alias);
			}
		}
	}

	/// <summary>
	/// Every cached package is told first; then the open page is refreshed or reopened if it shows
	/// the processed set.
	/// </summary>
	public void ArchiveProcessed(ContentLoaderEvent loaderEvent)
	{
		foreach (var package in packagesStorage)
		{
			package.ArchiveProcessed(loaderEvent);
		}
		if (activePage != null && loaderEvent.Alias == activePage.code)
		{
			RebuildPackage(false);
		}
	}
	#endregion

	#region Grid Settings
	/// <summary>
	/// Horizontal spacing is 32, narrowed to 20 only when the aspect check is requested and the
	/// aspect is at most 1.6. Columns count cells with gaps only between them: fieldSize 1000,
	/// child width 200, spacing 32 gives floor(1032 / 232) = 4, since four cells take 896 and five
	/// 1128. ScreenSizeHelper can force 3 columns.
	/// </summary>
	public static void PrepareGrid(UIGrid grid, int fieldSize, Vector2 childSize, bool isNeedCheckAspect = false)
	{
		float needAspect = 1.6f;
		int maxPerLineCount;

		Vector2 needElementSpace;
		if (!isNeedCheckAspect || CameraHelper.getAspect() > needAspect)
		{
			needElementSpace = new Vector2(32f, 30f);

		}
		else
		{
			needElementSpace = new Vector2(20f, 30f);
		}
		if (ScreenSizeHelper.NeedChangeScreenSize())
		{
			maxPerLineCount = 3;
		}
		else
		{
			maxPerLineCount = Mathf.FloorToInt((fieldSize + needElementSpace.x) / (childSize.x + needElementSpace.x));
		}
		grid.cellWidth = childSize.x + needElementSpace.x;
		grid.cellHeight = childSize.y + needElementSpace.y;

		grid.maxPerLine = maxPerLineCount;
		grid.animateSmoothly = false;
		grid.Reposition();
	}
	#endregion
}
