/*
 * Builds and drives the dialog boxes. A host instantiates a dialog prefab under itself, and the
 * prefab's DialogBoxMorph turns it into an info, continue-or-new-game, purchase or quit dialog by
 * toggling button groups and adding the matching dialog component. Those components write their
 * text through the shared DialogBoxBehaviour label, attach click handlers in Start, and pass
 * choices to UIManager, BackButtonHelper and the scene loader. The host keeps static references to
 * itself and to the most recently created dialog, so creating a dialog needs a live host, and only
 * that last dialog can be destroyed through it. Overlay taps are routed back through the morph
 * according to the type it last became.
 */
using UnityEngine;

namespace DialogBox {
    /// <summary>
    /// Wraps one dialog button: Text reads and writes the serialized label, and the UIButton cached
    /// in Awake is where clicks are attached.
    /// </summary>
    public class ButtonBehaviour : MonoBehaviour {
        [SerializeField]
        UILabel _text;

        UIButton _btn;

        public string Text {
            get { return _text.text; }
            set { _text.text = value; }
        }

        void Awake() {
            _btn = GetComponent<UIButton>();
        }
        /// <summary>
        /// Assigning onClick replaces any earlier handler instead of adding to it, and relies on
        /// Awake having cached _btn.
        /// </summary>
        public void SetCallback(UIEventListener.VoidDelegate callback) {
            UIEventListener.Get(_btn.gameObject).onClick = callback;
        }
    }

    /// <summary>
    /// Holds a fixed set of buttons that are shown or hidden together through the AnimatedAlpha on
    /// the same object, at alpha 1 or 0.
    /// </summary>
    public class ButtonGroupBehaviour : MonoBehaviour {
        [SerializeField]
        ButtonBehaviour[] _buttons;

        AnimatedAlpha animatedAlpha;

        void Awake() {            
            animatedAlpha = gameObject.GetComponent<AnimatedAlpha>();
        }

        public void Show() {
            animatedAlpha.alpha = 1;
        }

        public void Hide() {
            animatedAlpha.alpha = 0;
        }

        /// <summary>
        /// Negative indices and indices past the array end yield null instead of throwing; with two
        /// buttons, GetButton(2) returns null.
        /// </summary>
        public ButtonBehaviour GetButton(int index) {            
            return index >= 0 && index < _buttons.Length ? _buttons[index] : null;
        }
    }

    /// <summary>
    /// Base for every dialog: it keeps the label passed to Initialize, mirrors Content into it, and
    /// plays the show and hide animations on its own object.
    /// </summary>
    public class DialogBoxBehaviour : MonoBehaviour {

        UILabel _text;

        string _content = string.Empty;

        public string Content {
            get { return _content; }
            // Content set before Initialize is only stored; Initialize does not push it to the
            // label afterwards.
            set {
                _content = value;
                if (_text != null) {
                    _text.text = _content;
                }
            }
        }

        public virtual void Initialize(UILabel text) {
            _text = text;
        }

        public void ShowDialog() {
            GetComponent<Animation>().Play("DialogBox_Show");
        }

        public void HideDialog() {
            GetComponent<Animation>().Play("DialogBox_Hide");
        }

        /// <summary>
        /// Destroys the whole dialog object, so the morph and both button groups go with it.
        /// </summary>
        public void OnHide() {
            Destroy(gameObject);
        }
    }

    public class DialogBoxMorph : MonoBehaviour {
        [SerializeField]
        UILabel _text;

        [SerializeField]
        ButtonGroupBehaviour infoBoxButtons;
        [SerializeField]
        ButtonGroupBehaviour yesNoBoxButtons;

        [SerializeField]
        UILabel NoButtonText;
        [SerializeField]
        UILabel YesButtonText;

        /// <summary>
        /// Stored by Mutate so OnOverlayButton knows which component to reach; it defaults to INFO.
        /// </summary>
        DialogBoxType dialogBoxType = DialogBoxType.INFO;

        /// <summary>
        /// Object carrying the component added by the last Mutate; since AddComponent targets
        /// gameObject, this is the morph's own object.
        /// </summary>
        GameObject MutantStorage;

        public string DialogBoxText = string.Empty;

        bool isPurhaseDialogChosen;

        /// <summary>
        /// Shows the button group for the type, adds the matching dialog component, and binds that
        /// component to this morph's label and yes/no group. INFO adds nothing, so it returns null
        /// and leaves MutantStorage unchanged. The label is replaced only when DialogBoxText is
        /// non-empty.
        /// </summary>
        public DialogBoxBehaviour Mutate(DialogBoxType mutation) {
            DialogBoxBehaviour dialogBox = null;
            switch (mutation) {
                case DialogBoxType.INFO:
                    if (!string.IsNullOrEmpty(DialogBoxText))
                    {
                        _text.text = DialogBoxText;
                    }
                    yesNoBoxButtons.Hide();
                    infoBoxButtons.Show();
                    break;
                case DialogBoxType.YES_NO:
                    infoBoxButtons.Hide();
                    yesNoBoxButtons.Show();
                    // On an active object, AddComponent runs the new component's Awake at once,
                    // before Init binds the label and buttons; its Start, which shows the text and
                    // sets the callbacks, runs later.
                    dialogBox = gameObject.AddComponent<YesNoConfirmationDialog>();
                    ((YesNoConfirmationDialog)dialogBox).Init(_text, yesNoBoxButtons);
                    // YES_NO and QUIT share the yes/no group, so each writes its own captions;
                    // PURCHASE keeps whatever captions the group already has.
                    YesButtonText.text = "Continue";
                    NoButtonText.text = "New Game";
                    isPurhaseDialogChosen = false;
                    break;
                case DialogBoxType.PURCHASE:
                    infoBoxButtons.Hide();
                    yesNoBoxButtons.Show();
                    dialogBox = gameObject.AddComponent<PurchaseConfirmationDialog>();
                    ((PurchaseConfirmationDialog)dialogBox).Init(_text, yesNoBoxButtons);
                    isPurhaseDialogChosen = true;
                    break;
                case DialogBoxType.QUIT:
                    infoBoxButtons.Hide();
                    yesNoBoxButtons.Show();
                    dialogBox = gameObject.AddComponent<QuitConfirmationDialog>();
                    ((QuitConfirmationDialog)dialogBox).Init(_text, yesNoBoxButtons);
                    YesButtonText.text = "Yes";
                    NoButtonText.text = "No";
                    isPurhaseDialogChosen = false;
                    break;
            }
            
            dialogBoxType = mutation;
            if (dialogBox != null)
            {
                MutantStorage = dialogBox.gameObject;
            }
            return dialogBox;
        }

        /// <summary>
        /// Purchase-only overload: the setup matches the PURCHASE case, then it passes the item's
        /// ID, name, description and localized cost, which redraws the text immediately.
        /// </summary>
        public DialogBoxBehaviour Mutate(DialogBoxType mutation, DLC.TradingItem tradingItem) {
            DialogBoxBehaviour dialogBox = null;
            switch (mutation) {
                case DialogBoxType.PURCHASE:
                    infoBoxButtons.Hide();
                    yesNoBoxButtons.Show();
                    dialogBox = gameObject.AddComponent<PurchaseConfirmationDialog>();
                    ((PurchaseConfirmationDialog)dialogBox).Init(_text, yesNoBoxButtons);
                    isPurhaseDialogChosen = true;
                    ((PurchaseConfirmationDialog)dialogBox).SetPurchaseDetails(tradingItem.ProductID, tradingItem.Name, tradingItem.Description, tradingItem.LocalizedCost);
                    break;
            }
            dialogBoxType = mutation;
            MutantStorage = dialogBox.gameObject;
            return dialogBox;
        }

        /// <summary>
        /// Restores the back-button state saved in ReserveState, then dismisses according to the
        /// last mutation. INFO destroys the whole dialog, YES_NO only plays the hide animation, and
        /// PURCHASE, QUIT and any other value act as the No button.
        /// </summary>
        public void OnOverlayButton() {
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
            switch (dialogBoxType)
            {
                    
                case DialogBoxType.PURCHASE:
                    MutantStorage.GetComponent<PurchaseConfirmationDialog>().NoButtonClicked();
                    break;
                case DialogBoxType.INFO:
                    NGUITools.Destroy(gameObject);
                    break;
                case DialogBoxType.YES_NO:
                    MutantStorage.GetComponent<YesNoConfirmationDialog>().OnOverlayClicked();
                    break;
                case DialogBoxType.QUIT:
                    MutantStorage.GetComponent<QuitConfirmationDialog>().NoButtonClicked();
                    break;
                default:
                    MutantStorage.GetComponent<PurchaseConfirmationDialog>().NoButtonClicked();
                    break;
            }
        }

        public void LiquidateMorph() {
            Destroy(gameObject);
        }
    }

    public class GeneratorBehaviour : MonoBehaviour {
        [SerializeField]
        GameObject dialogBoxPrefab;

        /// <summary>
        /// Static self-reference set in Awake; every Create method returns null while it is null.
        /// </summary>
        static GeneratorBehaviour _me;

        bool _available {
            get { return _me != null; }
        }

        /// <summary>
        /// Set by CreatePurchaseBox: true when it received an item and false for the
        /// continue-or-new-game case. The other Create methods leave it unchanged.
        /// </summary>
        static bool needCancelPurhase;

        /// <summary>
        /// Destroys the dialog held in go, which is the last one created by any Create method, and
        /// reports a cancellation to UIManager when needCancelPurhase is set.
        /// </summary>
        public static void DestroyPurchaseBox(){
            if (go != null){ 
                Destroy(go);
                if (needCancelPurhase){
                    UIManager.Instance.PurchaseCancelled();
                }
            }
        }

        /// <summary>
        /// Holds the last dialog object created; each Create call overwrites it, so earlier dialogs
        /// can no longer be reached from here.
        /// </summary>
        static GameObject go = null;

        /// <summary>
        /// Needs a live host and a non-empty message, otherwise it returns null. The back button is
        /// switched to close-dialog mode before the morph is set up. Because INFO adds no
        /// component, the returned value is null on success as well.
        /// </summary>
        public static DialogBoxBehaviour CreateInfoDialogBox(string message) {
            if (_me != null && !string.IsNullOrEmpty(message)) {
                go = NGUITools.AddChild(_me.gameObject, _me.dialogBoxPrefab);
                DialogBoxMorph dialogBox = go.GetComponent<DialogBoxMorph>();
                BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.ClOSE_DIALOGBOX);
                dialogBox.DialogBoxText = message;
                return dialogBox.Mutate(DialogBoxType.INFO);
            }
            return null;
        }

        public static DialogBoxBehaviour CreatePurchaseBox(DLC.TradingItem tradingItem) {
            if (_me != null) {
                go = NGUITools.AddChild(_me.gameObject, _me.dialogBoxPrefab);
                DialogBoxMorph dialogBox = go.GetComponent<DialogBoxMorph>();
                BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.ClOSE_DIALOGBOX);
                // A null item produces the continue-or-new-game dialog instead of a purchase
                // dialog.
                if (tradingItem != null){
                    needCancelPurhase = true;
                    return dialogBox.Mutate(DialogBoxType.PURCHASE, tradingItem);
                }
                else{
                    needCancelPurhase = false;
                    return dialogBox.Mutate(DialogBoxType.YES_NO);
                }
                
            }
            return null;
        }

        /// <summary>
        /// Puts the back button into close-quit-dialog mode and builds the quit confirmation.
        /// </summary>
        public static DialogBoxBehaviour CreateQuitDialog() {
            if (_me != null) {
                go = NGUITools.AddChild(_me.gameObject, _me.dialogBoxPrefab);
                DialogBoxMorph dialogBox = go.GetComponent<DialogBoxMorph>();
                BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_QUIT_DIALOG);
                return dialogBox.Mutate(DialogBoxType.QUIT);
            }
            return null;
        }

        /// <summary>
        /// The most recently awakened host wins, and earlier hosts are no longer used for new
        /// dialogs.
        /// </summary>
        void Awake() {
            _me = this;
        }
        void OnDestroy() {
            // Removes any open dialog along with its host, unless a newer host has taken over.
            if (_me == this) {
                Destroy(go);
                _me = null;
            }
        }
    }

    /// <summary>
    /// Adds the label and button-group binding. Button 0 is No and button 1 is Yes; either is null
    /// if the group has fewer buttons.
    /// </summary>
    public class YesNoDialogBoxBehaviour : DialogBoxBehaviour {
        ButtonGroupBehaviour _buttons;

        public void Init(UILabel text, ButtonGroupBehaviour buttons) {
            Initialize(text);
            _buttons = buttons;
        }

        public ButtonBehaviour NoButton {
            get { return _buttons.GetButton(0); }
        }

        public ButtonBehaviour YesButton {
            get { return _buttons.GetButton(1); }
        }
    }

    /// <summary>
    /// Purchase prompt whose text is built from the stored product details; Yes confirms the
    /// product through UIManager and No cancels.
    /// </summary>
    public class PurchaseConfirmationDialog : YesNoDialogBoxBehaviour {
        YesNoDialogBoxBehaviour _dialogBox;
        string _productID = string.Empty;
        string _purchaseCost = string.Empty;
        string _name = string.Empty;
        string _description = string.Empty;

        /// <summary>
        /// Hides the base Content: this one builds the message, while the base one stores it. The
        /// own-images product gets a fixed unlock sentence; other items get name and cost, with the
        /// description in parentheses when present. For example, name Animals, description 20
        /// puzzles and cost 0.99 give You are going to buy Animals (20 puzzles) for 0.99.
        /// </summary>
        public string Content {
            get {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                if (_productID.Equals(DLC.Purchases.GoodOldPuzzlesStore.SET_MYIMAGES.ItemId)) {
                    builder.AppendFormat("Unlock unlimited puzzles from your own images and photos for {0}", _purchaseCost);
                } else if (string.IsNullOrEmpty(_description)) {
                    builder.AppendFormat("You are going to buy {0} for {1}", _name, _purchaseCost);
                } else {
                    builder.AppendFormat("You are going to buy {0} ({1}) for {2}", _name, _description, _purchaseCost);
                }
                return builder.ToString();
            }
        }

        void Awake() {
            // GetComponent returns a YesNoDialogBoxBehaviour on this object, which can be this
            // component itself; UpdateView writes through it into the base label.
            _dialogBox = GetComponent<YesNoDialogBoxBehaviour>();
        }

        /// <summary>
        /// YesButton and NoButton read the group supplied by Init, so Init must run before Start.
        /// </summary>
        void Start() {
            UpdateView();
            YesButton.SetCallback(YesButtonClicked);
            NoButton.SetCallback(NoButtonClicked);
        }

        /// <summary>
        /// Pushes the built text to the label and replays the show animation, so it runs once from
        /// SetPurchaseDetails and again from Start.
        /// </summary>
        public void UpdateView() {
            _dialogBox.Content = Content;
            ShowDialog();
        }

        public void SetPurchaseDetails(string productID, string name, string description, string price) {
            _productID = productID;
            _name = name;
            _description = description;
            _purchaseCost = price;
            UpdateView();
        }

        public void YesButtonClicked(GameObject sender = null) {
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
            // With an empty product ID nothing is sent, though the back-button state is still
            // restored.
            if (!string.IsNullOrEmpty(_productID)) {
                UIManager.Instance.PurchaseConfirmed(_productID);
            }
        }

        /// <summary>
        /// Cancelling goes only through UIManager; the dialog itself is not hidden or destroyed
        /// here.
        /// </summary>
        public void NoButtonClicked(GameObject sender = null) {
            UIManager.Instance.PurchaseCancelled();
        }
    }

    public class QuitConfirmationDialog : YesNoDialogBoxBehaviour {
        YesNoDialogBoxBehaviour _dialogBox;
        int _imagesCount = 0;
        string _productID = string.Empty;
        string _purchaseCost = string.Empty;
        string _name = string.Empty;

        public string Content {
            get {
                return "Do you really want to quit game? \n Your progress will be saved.";
            }
        }

        void Awake() {
            _dialogBox = gameObject.GetComponent<YesNoDialogBoxBehaviour>();
        }

        void Start() {
            UpdateView();
            YesButton.SetCallback(YesButtonClicked);
            NoButton.SetCallback(NoButtonClicked);
        }

        public void UpdateView() {
            _dialogBox.Content = Content;
            ShowDialog();
        }
        /// <summary>
        /// Marks the back button as leaving the package. When the AdMob SDK is in use and no no-ads
        /// purchase exists, it shows and then destroys an interstitial. It then starts loading the
        /// previous scene as a coroutine on this object.
        /// </summary>
        public void YesButtonClicked(GameObject sender = null) {
            BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.EXIT_FROM_PACKAGE);
            if (FeatureManager.UsedFeature.ContainsKey(FeatureManager.AVAILABLE_SDK.ADMOB) && !AdsDestroyer.isNoAdsPurchased()) {
                ManagerAdMob.ShowInterstitial();
                ManagerAdMob.DestroyInterstitial();
            }
            
            StartCoroutine(GoHomeHelper.LoadPreviousScene());
        }

        /// <summary>
        /// Dismissing returns the back button to the state that opens the quit dialog and plays the
        /// hide animation.
        /// </summary>
        public void NoButtonClicked(GameObject sender = null) {
            BackButtonHelper.CurrentState = BackButtonHelper.BACK_BUTTON_STATE.OPEN_QUIT_DIALOG;
            HideDialog();
        }
    }

    public class YesNoConfirmationDialog : YesNoDialogBoxBehaviour {
        YesNoDialogBoxBehaviour _dialogBox;
        int _imagesCount = 0;
        string _productID = string.Empty;
        string _purchaseCost = string.Empty;
        string _name = string.Empty;

        public string Content{
            get{
                return "Would you like to continue saved game or start a new one?";
            }
        }
        void Awake() {
            _dialogBox = gameObject.GetComponent<YesNoDialogBoxBehaviour>();
        }

        void Start() {
            UpdateView();
            YesButton.SetCallback(YesButtonClicked);
            NoButton.SetCallback(NoButtonClicked);
        }

        public void UpdateView() {
            _dialogBox.Content = Content;
            ShowDialog();
        }
        /// <summary>
        /// Yes is captioned Continue by Mutate and passes false to StartGame; No, captioned New
        /// Game, passes true.
        /// </summary>
        public void YesButtonClicked(GameObject sender = null) {
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
            UIManager.Instance.StartGame(false);
        }

        public void NoButtonClicked(GameObject sender = null) {
            BackButtonHelper.CurrentState = BackButtonHelper.ReserveState;
            UIManager.Instance.StartGame(true);
        }

        /// <summary>
        /// Only hides the dialog; it starts no game and leaves the back-button state as
        /// OnOverlayButton set it.
        /// </summary>
        public void OnOverlayClicked(GameObject sender = null){
            HideDialog();
        }
    }
}
