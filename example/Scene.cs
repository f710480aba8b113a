// Scene 0, built in code by the example (there is no scene file): only the objects, tags, components
// and inspector fields that the project's scripts look up, and the wiring of clicks and tween ends.
using UnityEngine;

public static class Scene
{
    static UIAtlas sBack;

    public static void Build()
    {
        // Loads the card-back atlas first, since every later Sprite call reads it; if the asset is
        // missing or is not a UIAtlas, the field is left null.
        sBack = Resources.Load("Atlas/" + Common.Globals.CardBackAtlasName, typeof(UIAtlas)) as UIAtlas;

        // The console is a blank label that also carries a UITextList.
        Label("ConsoleLabel", null, string.Empty).gameObject.AddComponent<UITextList>();

        SoundMgr sound = Make("SoundMgr", null).AddComponent<SoundMgr>();
        // The clips are made in code with only a name set, so SoundMgr gets a reference to each
        // sound without any sample data.
        sound.ShuffleCard = new AudioClip { name = "ShuffleCard" };
        sound.UncoverCard = new AudioClip { name = "UncoverCard" };
        sound.DealCard = new AudioClip { name = "DealCard" };
        sound.Fold = new AudioClip { name = "Fold" };
        sound.LevelsUp = new AudioClip { name = "LevelsUp" };

        Localization localization = Make("Localization", null).AddComponent<Localization>();
        // The languages are empty text assets that carry only their names; currentLanguage matches
        // the first one.
        localization.languages = new[] { new TextAsset { name = "English" }, new TextAsset { name = "Spanish" } };
        localization.currentLanguage = "English";

        // The timer label is made at the scene root, not under PokerTimer's object.
        Make("PokerTimer", null).AddComponent<PokerTimer>().timerL = Label("Timer", null, "0");

        // The main menu: the table's blind type and Create, the phone's address, nickname and Connect.
        GameObject menu = Make("PanelMainMenu", null);
        menu.AddComponent<UIPanel>();
        // Only the Normal button gets the NormalBlind tag. All three blind buttons send the same
        // OnBlindClick to the menu, which is handed the clicked control.
        Button("Normal", menu, menu, "OnBlindClick").tag = "NormalBlind";
        Button("Cash", menu, menu, "OnBlindClick");
        Button("Turbo", menu, menu, "OnBlindClick");
        UIInput port = Input("Port", menu);
        Button("CreateServer", menu, menu, "OnCreateServerClick");
        Button("Connect", menu, menu, "OnConnectClick");
        Button("Help", menu, menu, "OnHelpClick");
        Make("Language", menu).AddComponent<UIPopupList>().gameObject.AddComponent<LanguageSelection>();
        // MainMenuUI and ClientMainMenuUI sit on the same object and share one port input.
        menu.AddComponent<MainMenuUI>().portInputText = port;
        ClientMainMenuUI clientMenu = menu.AddComponent<ClientMainMenuUI>();
        clientMenu.portInputText = port;
        clientMenu.ipInputText = Input("Ip", menu);
        clientMenu.nickNameInput = Input("NickName", menu);
        clientMenu.statusText = Label("Status", menu, string.Empty);

        // The phone's game panel: two cards and the fold area.
        GameObject game = Make("PanelClientGame", null);
        game.AddComponent<UIPanel>();
        GameObject foldArea = Make("FoldArea", game);
        // The fold area gets a collider and ClientBoardUI, so it is the receiver for the card and
        // fold messages below.
        foldArea.AddComponent<Collider>();
        foldArea.AddComponent<ClientBoardUI>();
        Button("FoldBtn", game, foldArea, "OnFoldClick");
        for (int i = 1; i <= 2; i++)
        {
            // Each card and its Anim child get tags built from the loop index, for example
            // Card1Client and Card1ClientCollider.
            GameObject card = Make("Card" + i + "Client", game, "Card" + i + "Client");
            // The deal tween starts 600 below and ends at x = i*200 - 300, which is -100 for card
            // 1 and 100 for card 2. When it ends, Card1FinishDeal or Card2FinishDeal is sent to
            // the fold area.
            TweenPosition deal = Tween<TweenPosition>(card, foldArea, "Card" + i + "FinishDeal");
            deal.from = new Vector3(0f, -600f, 0f);
            deal.to = new Vector3(i * 200f - 300f, 0f, 0f);
            // A second position tween moves the card up to 900 and has no receiver, so it calls
            // nothing when it finishes.
            Tween<TweenPosition>(card, null, null).to = new Vector3(0f, 900f, 0f);
            GameObject anim = Make("Anim", card, "Card" + i + "ClientCollider");
            anim.AddComponent<UISprite>();
            anim.AddComponent<Collider>();
            anim.AddComponent<UIDragObject>().dragEffect = UIDragObject.DragEffect.None;
            anim.AddComponent<CardClientUI>();
            // Pressing a card sends OnCardClick to the fold area and releasing it sends
            // OnCardRelease.
            Message(anim, foldArea, "OnCardClick", UIButtonMessage.Trigger.OnPress);
            Message(anim, foldArea, "OnCardRelease", UIButtonMessage.Trigger.OnRelease);
        }
        // The whole phone game panel, children included, starts inactive.
        game.SetActiveRecursively(false);

        GameObject netMgr = Make("NetMgr", null);
        netMgr.AddComponent<NetworkView>();
        NetMgr net = netMgr.AddComponent<NetMgr>();
        // NetMgr is given both client panels, which must exist before this point.
        net.panelClientMainMenu = menu.GetComponent<UIPanel>();
        net.panelClientGame = game.GetComponent<UIPanel>();

        BuildServerPanel();
    }

    /// <summary>
    /// The table's panel, hidden until the server is up. Its ServerBoardUI is added last, since its
    /// Awake looks up Seat1.
    /// </summary>
    static void BuildServerPanel()
    {
        GameObject panel = Make("PanelServer", null);
        Label("ServerIp", panel, string.Empty).gameObject.tag = "ServerIp";
        UILabel level = Label("Level", panel, string.Empty);
        UILabel blinds = Label("Blinds", panel, string.Empty);
        UILabel blindsTime = Label("BlindsTime", panel, string.Empty);
        UILabel ante = Label("Ante", panel, string.Empty);
        Button("PlayBtn", panel, panel, "OnPlayBlindClick").AddComponent<UISlicedSprite>();
        GameObject backward = Button("BackwardBtn", panel, panel, "OnBackWardBlindClick");
        GameObject forward = Button("ForwardBtn", panel, panel, "OnFordwardBlindClick");
        Button("DealBtn", panel, panel, "OnDealServerClick");
        Button("BackMainMenuBtn", panel, panel, "OnBackMainMenuClick");
        Button("DebugBtn", panel, panel, "OnDebugClick");

        for (int i = 1; i <= 10; i++)
        {
            // Each seat is tagged with its own name, Seat1 to Seat10. Its collider child uses the
            // shared tag Seat.
            GameObject seat = Make("Seat" + i, panel, "Seat" + i);
            seat.AddComponent<UISprite>();
            Label("Seat" + i + "Name", seat, string.Empty);
            Make("Seat" + i + "Collider", seat, "Seat").AddComponent<Collider>();
            for (int c = 1; c <= 2; c++)
            {
                GameObject card = Make("Seat" + i + "Card" + c, seat);
                // The seat cards start with their card-back sprite hidden. Each one's position
                // tween sends OnFinishAnimation to the card itself.
                Sprite(card).enabled = false;
                Tween<TweenPosition>(card, card, "OnFinishAnimation");
                card.AddComponent<CardDealToPlayerScript>();
            }
        }

        for (int i = 1; i <= 5; i++)
        {
            GameObject card = Make("Card" + i, panel, "Card" + i);
            Sprite(card).enabled = false;
            // The board cards spread out from x = i*120 - 360: card 1 lands at -240, card 3 at 0
            // and card 5 at 240.
            Tween<TweenPosition>(card, null, null).to = new Vector3(i * 120f - 360f, 0f, 0f);
            // Only cards 1, 4 and 5 report the end of their half turn. For card 2 or 3, halfTurn
            // is null, so that tween has no receiver either.
            string halfTurn = i == 1 || i >= 4 ? "OnFinishHalfRotationCard" + i : null;
            Tween<TweenRotation>(card, halfTurn == null ? null : panel, halfTurn).to = new Vector3(0f, 90f, 0f);
            // The second rotation starts at the 90-degree edge where the first one stops.
            TweenRotation back = Tween<TweenRotation>(card, null, null);
            back.from = new Vector3(0f, 90f, 0f);
            // Clicking board card i sends OnBoardCard1Click to OnBoardCard5Click to the server
            // panel.
            Message(card, panel, "OnBoardCard" + i + "Click", UIButtonMessage.Trigger.OnClick);
        }

        GameObject progress = Make("DealerProgressBar", panel, "DealerProgressBar");
        // The progress bar starts empty.
        progress.AddComponent<UIFilledSprite>().fillAmount = 0f;
        GameObject dealer = Make("DealerBtn", panel);
        dealer.transform.position = new Vector3(512f, 384f, 0f);
        dealer.AddComponent<UISprite>();
        dealer.AddComponent<Collider>();
        // DealBtnScript holds the bar and receives its own release message.
        dealer.AddComponent<DealBtnScript>().DealerProgressBar = progress;
        Message(dealer, dealer, "OnReleaseDealerBtn", UIButtonMessage.Trigger.OnRelease);

        // A prefab stands outside the scene's frames: a hidden root object that is only cloned.
        GameObject folded = Make("FoldedCards", null);
        for (int i = 1; i <= 2; i++)
        {
            GameObject card = Make("FoldedCard" + i, folded);
            Sprite(card);
            Tween<TweenPosition>(card, null, null);
        }

        // Deactivating the root also deactivates both folded cards, so the prefab is never shown
        // itself.
        folded.SetActiveRecursively(false);

        ServerBoardUI board = panel.AddComponent<ServerBoardUI>();
        board.level = level;
        board.blinds = blinds;
        board.blindsTime = blindsTime;
        board.ante = ante;
        board.backwardButton = backward;
        board.forwardButton = forward;
        board.FoldedCardsPrefab = folded;
        // The panel is hidden only after ServerBoardUI and its fields have been added.
        panel.SetActiveRecursively(false);
    }

    /// <summary>
    /// The tag is set before parenting and only when one is given; it must be a tag defined for the
    /// project.
    /// </summary>
    static GameObject Make(string _name, GameObject _parent, string _tag = null)
    {
        GameObject go = new GameObject(_name);
        if (_tag != null) go.tag = _tag;
        if (_parent != null) go.transform.parent = _parent.transform;
        return go;
    }

    /// <summary>
    /// Make and Label return the new component, so callers can wire it to other components.
    /// </summary>
    static UILabel Label(string _name, GameObject _parent, string _text)
    {
        UILabel label = Make(_name, _parent).AddComponent<UILabel>();
        label.text = _text;
        return label;
    }

    static UIInput Input(string _name, GameObject _parent) { return Make(_name, _parent).AddComponent<UIInput>(); }

    /// <summary>
    /// Reads sBack, so it works as intended only after Build has loaded the atlas.
    /// </summary>
    static UISprite Sprite(GameObject _go)
    {
        UISprite sprite = _go.AddComponent<UISprite>();
        sprite.atlas = sBack;
        sprite.spriteName = Common.Globals.CardBackFrameName;
        return sprite;
    }

    /// <summary>
    /// A control with its caption; a click sends _function, with the control, to _target.
    /// </summary>
    static GameObject Button(string _name, GameObject _parent, GameObject _target, string _function)
    {
        // The caption is the control's own name.
        GameObject go = Label(_name, _parent, _name).gameObject;
        Message(go, _target, _function, UIButtonMessage.Trigger.OnClick);
        return go;
    }

    static void Message(GameObject _go, GameObject _target, string _function, UIButtonMessage.Trigger _trigger)
    {
        UIButtonMessage message = _go.AddComponent<UIButtonMessage>();
        message.target = _target;
        message.functionName = _function;
        message.trigger = _trigger;
    }

    /// <summary>
    /// Tweens are added disabled so they do not play on start. A null receiver and call mean
    /// nothing is notified when the tween ends.
    /// </summary>
    static T Tween<T>(GameObject _go, GameObject _receiver, string _call) where T : UITweener, new()
    {
        T tween = _go.AddComponent<T>();
        tween.enabled = false;
        tween.eventReceiver = _receiver;
        tween.callWhenFinished = _call;
        return tween;
    }
}
