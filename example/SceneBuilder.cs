// The example's stand-in for the Unity editor's scenes and prefabs: it builds the Splash and UI scenes and the
// prefabs the scripts load, in code, from the scripts' own public fields. Each field gets a child object named
// after it holding the field's type (array items "field.0", "field.1", ...), the child names the code looks up
// ("Multiplier", "Points") are added, and every public click handler that no code registers gets a button named
// after the method. Art is a blank placeholder: sprites and textures carry no image.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Builds one scene or prefab per instance. Top creates a hidden root per script type, and
    /// BuildTops fills each root's fields recursively through Build, FillField and MakeComponent.
    /// Wire then adds the links that field names cannot express. RecordRoots publishes the roots
    /// for lookup, and Activate finally turns the objects on. Every object is created inactive
    /// through Hide, and any component can be reused by name through Child.
    /// </summary>
    public class SceneBuilder
    {
        /// <summary>
        /// Fields are followed only on types from this assembly. Engine and NGUI components are
        /// decorated but never filled.
        /// </summary>
        static readonly Assembly GameAssembly = typeof(HomePage).Assembly;
        /// <summary>
        /// Build stops filling fields beyond this depth, which bounds chains of scripts that
        /// reference other scripts.
        /// </summary>
        const int MaxDepth = 6;

        // array sizes, by field name (or Type.field), from the code's use
        static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
        {
            ["m_playerCards"] = 6, ["m_DetailedCards"] = 6, ["m_playerDetailedCards"] = 6, ["m_cards"] = 6,
            ["m_captainStarsKeep"] = 3, ["m_captainStarsDiscard"] = 3, ["m_captainStars"] = 3,
            ["m_splashScreens"] = 2, ["m_detailSummaryDataPage"] = 3, ["m_gridScrollView"] = 3,
            ["m_leaderBoardStats"] = 2, ["m_popupTutotials"] = 4, ["m_tutorialParts"] = 5, ["m_closeBtns"] = 1,
            ["PopupTutorialNavHandler.m_navigatePages"] = 5, ["TuitorialPageHandlerCopy.m_navigatePages"] = 5,
            ["m_draftHideElements"] = 0, ["m_detailedHideElements"] = 0,
        };

        // where a field's child goes: under another field's object of the same script ("field" or "field.i"), a
        // child of the script's object by name ("#name"), the script's own object (""), its parent ("@parent") or
        // the scene root ("@top"); "-" leaves the field to the code. By Type.field or Type.*, base types included
        static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
        {
            ["PopupDialoguePage.*"] = "m_holderGO", ["RoundToEndDialogue.*"] = "m_holderGO",
            ["PopupDialoguePage.m_yesBtnText"] = "m_yesBtn", ["PopupDialoguePage.m_noBtnText"] = "m_noBtn",
            ["PopupDialoguePage.m_okBtnText"] = "m_okBtn", ["RoundToEndDialogue.m_yesBtnText"] = "m_yesBtn",
            ["RoundToEndDialogue.m_noBtnText"] = "m_noBtn",
            ["PopupTutorialPage.*"] = "m_popupTutotialHolder", ["PopupTutorialPage.m_popupTutotialHolder"] = "@top",
            ["HowToPlayPage.*"] = "m_howtoPlayHolder", ["HowToPlayPage.m_howtoPlayHolder"] = "@top",
            ["TutorialPartsPage.*"] = "m_tutorialHolder", ["TutorialPartsPage.m_tutorialHolder"] = "@top",
            ["CardBase.*"] = "m_cardCompoParent", ["CardBase.m_cardCompoParent"] = "", ["CardBase.m_fadableAnimPanel"] = "",
            ["PlayerCard.m_tweenScale"] = "", ["PlayerCard.m_tweenPosition"] = "", ["PlayerCard.m_tweenAlpha"] = "",
            ["PlayerDetailedCard.m_tweenAlpha"] = "",
            ["CardAnimation.*"] = "#m_cardCompoParent",
            ["CardDisplayPage.m_playerCards"] = "#m_draftUI", ["CardDisplayPage.m_DetailedCards"] = "#m_draftDetailedUI",
            ["DraftingPage.m_toDraftPageBtn"] = "#m_draftDetailedUI", ["DraftingPage.m_detailedPagetimeLabel"] = "#m_draftDetailedUI",
            ["RoosterPage.m_detailedPageTotalPointsLabel"] = "#m_draftDetailedUI", ["RoosterPage.m_detailedPagetimeLabel"] = "#m_draftDetailedUI",
            ["RoosterPage.m_detailedPageTotalPointsRemLabel"] = "#m_draftDetailedUI", ["RoosterPage.m_detailedPagetimeRemLabel"] = "#m_draftDetailedUI",
            ["GameFeedPage.m_playerCards"] = "m_cardViewController", ["LeaderBoardPage.m_playerCards"] = "m_cardViewController",
            ["LeaderBoardPage.m_inputName"] = "m_enternameGO", ["LeaderBoardPage.m_warningEnterName"] = "m_enternameGO",
            ["LeaderBoardPage.m_localGrid"] = "m_leaderBoardScrollView", ["LeaderBoardPage.m_globalGrid"] = "m_leaderBoardScrollView",
            ["GameFeedInfoHandler.m_gridGameFeed"] = "m_GameFeedScrollView",
            ["UINavigationBar.m_scrollGridTrans"] = "#m_scrollView", ["UINavigationBar.m_grid"] = "#m_scrollView",
            ["UINavigationBar.m_pageTitleLabel"] = "m_TitleBarGO",
            ["ProTipsController.m_scrollContainer"] = "m_scrollView",
            ["PopupTutorialNavHandler.m_centerOnChild"] = "m_scrollView", ["PopupTutorialNavHandler.m_navigatePages"] = "m_centerOnChild",
            ["TuitorialPageHandler.m_centerOnChild"] = "m_scrollView",
            ["TuitorialPageHandlerCopy.m_centerOnChild"] = "m_scrollView", ["TuitorialPageHandlerCopy.m_navigatePages"] = "m_centerOnChild",
            ["CardViewController.m_mainController"] = "@parent", ["MainController.m_coverflowViewController"] = "#CoverflowPanel",
            ["MainController.m_semiTransparentBg"] = "#SemiTransparentPanel",
            ["CoverflowViewController.m_touchCatcher"] = "",
            ["CardViewController.m_cardItemPrefab"] = "-",
            ["BoardItem.m_mainController"] = "-", ["BoardItem.m_cardWidget"] = "-", ["BoardItem.m_cardViewController"] = "-", // set by the card view
            ["CardPositionPingPong.m_mainController"] = "-", ["CardPositionPingPong.m_cardViewController"] = "-",
            ["DetailSummaryPageHandler.m_gridScrollView"] = "m_detailSummaryDataPage",
            ["DetailSummaryPageHandler.m_gridAveragePerformance"] = "m_gridScrollView.0",
            ["DetailSummaryPageHandler.m_gridCurrentGameStats"] = "m_gridScrollView.1",
            ["DetailSummaryPageHandler.m_gridPlayerScore"] = "m_gridScrollView.2",
        };

        // handlers the code registers itself (UIEventListener / EventDelegate), by declaring class
        static readonly HashSet<string> Registered = new HashSet<string>
        {
            "CreditsPage.OnCloseBtnClick", "DraftingPage.OnConfirmBtnClick", "DraftingPage.OnDraftPageBtnClick",
            "DraftingPage.OnReeemBtnClick", "LeaderBoardPage.OnGlobalBtnClick", "LeaderBoardPage.OnLocalBtnClick",
            "LoginPage.OnLoginBtnClick", "LoginPage.OnManageAccountBtnClick", "LoginPage.OnPlayAsGuestBtnClick",
            "LoginPage.OnPlayBtnClick", "PopupDialoguePage.OnIgnoreBtnClicked", "PopupDialoguePage.OnNoBtnClicked",
            "PopupDialoguePage.OnOkBtnClicked", "PopupDialoguePage.OnYesBtnClicked", "PopupTutorialPage.OnIgnoreBtnBtnClick",
            "RoundToEndDialogue.OnIgnoreBtnClicked", "RoundToEndDialogue.OnNoBtnClicked", "RoundToEndDialogue.OnOkBtnClicked",
            "RoundToEndDialogue.OnYesBtnClicked", "TutorialPage.OnIgnoreBtnBtnClick", "TutorialPartsPage.OnIgnoreBtnBtnClick",
            "UINavigationBar.onNextBtnClick", "UINavigationBar.onPrevBtnClick",
        };

        // handlers the scene wires to an object of the script's own field rather than to a button of their own; "-"
        // for one wired in Wire
        static readonly Dictionary<string, string> HandlerFields = new Dictionary<string, string>
        {
            ["DraftLobbyPage.OnDraftNewTeamBtnClick"] = "m_draftNewTeam", ["DraftLobbyPage.OnKeepOldTeamBtnClick"] = "m_keepOldTeam",
            ["DraftLobbyPage.OnReedemBtnClick"] = "m_redeemBtn", ["TodaysPrizePage.OnCloseBtnClick"] = "m_closeBtn",
            ["HowToPlayPage.OnCloseBtnClick"] = "-",
        };

        // where a handler's button goes when not on the script's own object
        static readonly Dictionary<string, string> HandlerParents = new Dictionary<string, string>
        {
            ["RoosterPage.OnCloseBtnClick"] = "#m_draftDetailedUI", ["LeaderBoardPage.OnEnterNameBtnClick"] = "m_enternameGO",
        };

        // objects the scene saves inactive, by field name
        static readonly HashSet<string> StartInactive = new HashSet<string>
        {
            "m_holderGO", "m_popupTutotialHolder", "m_howtoPlayHolder", "m_tutorialHolder", "m_enternameGO",
            "m_warningEnterName", "m_redeemBtn", "m_8PageDotsGO", "m_globalGrid", "m_lacalButton",
            "m_closeButton", // the tutorial's close button, which the code only ever shows
        };

        // the controllers a card fan shares: a field of one of these types links to the one in the same tree
        static readonly Type[] Shared = { typeof(MainController), typeof(CardViewController), typeof(CoverflowViewController) };

        /// <summary>The scene roots built so far, inactive ones included (the engine lists only active objects).</summary>
        public static readonly List<GameObject> Roots = new List<GameObject>();

        /// <summary>
        /// Every object this builder made, in creation order. Activate and RecordRoots walk this
        /// list.
        /// </summary>
        readonly List<GameObject> m_created = new List<GameObject>();
        /// <summary>
        /// Objects that Activate leaves off. A child stays hidden with them because its parent is
        /// inactive.
        /// </summary>
        readonly HashSet<GameObject> m_inactive = new HashSet<GameObject>();
        /// <summary>
        /// Components already built, so Build runs at most once per component and reference cycles
        /// end.
        /// </summary>
        readonly HashSet<Component> m_built = new HashSet<Component>();
        /// <summary>
        /// One root component per script type. Later lookups reach pages and singletons through it.
        /// </summary>
        readonly Dictionary<Type, Component> m_top = new Dictionary<Type, Component>();
        /// <summary>
        /// The object of the top being built. LinkShared searches only within it, so each top links
        /// to its own controllers.
        /// </summary>
        GameObject m_root;

        // ------------------------------------------------------------------ scenes and prefabs

        public static void RegisterAll()
        {
            // Each load of a scene calls its function, and each call builds with a new builder. A
            // reload therefore makes new objects rather than reusing the old ones.
            EngineHost.RegisterScene("Splash", () => new SceneBuilder().BuildSplash());
            EngineHost.RegisterScene("UI", () => new SceneBuilder().BuildUI());
            // Each prefab's root is named after the last path segment. For example,
            // "GameFeed/GameFeedCell" gives an object named "GameFeedCell" carrying GameFeedCell.
            RegisterPrefab("GameFeed/GameFeedCell", typeof(GameFeedCell));
            RegisterPrefab("LeaderBoard/LeaderGlobalCellNew", typeof(LeaderBoardCell));
            RegisterPrefab("Detailepagedatacell/PlayerScore", typeof(GameOnPlayerScoreSummaryHandler));
            RegisterPrefab("Detailepagedatacell/AveragePerformancedataValue", typeof(AveragePerformanceOfYearSummaryHandler));
            RegisterPrefab("Detailepagedatacell/CurrentGameStatsDataValue", typeof(CurrentGameStatsSummaryHandler));
            RegisterPrefab("Prefab/CardItem", typeof(CardItem));
        }

        static void RegisterPrefab(string path, Type script)
        {
            EngineHost.RegisterPrefab(path, () =>
            {
                var b = new SceneBuilder();
                // This is also the only top, so BuildTops builds just this script's tree.
                Component c = b.Top(script, path.Substring(path.LastIndexOf('/') + 1));
                b.BuildTops();
                // A card item prefab also gets a panel and a collider, and its card widget becomes
                // a UITexture on the item's own object.
                if (c is CardItem item)
                {
                    b.Add(item.gameObject, typeof(UIPanel));
                    b.Add(item.gameObject, typeof(BoxCollider));
                    item.m_cardWidget = (UIWidget)b.Add(item.gameObject, typeof(UITexture));
                }
                // Activate is called without RecordRoots, so prefab copies are not added to Roots.
                // Roots still finds them through the engine's object list while they are active.
                b.Activate();
                return c.gameObject;
            });
        }

        void BuildSplash()
        {
            // The splash screen, FlurryInit and PlayFabController each become a root of the Splash
            // scene.
            var splash = (SplashScreen)Top(typeof(SplashScreen), null);
            Top(typeof(FlurryInit), null);
            Top(typeof(PlayFabController), null); // kept by DontDestroyOnLoad: signed in once, through every reload of UI
            BuildTops();
            // Sizes gives two splash screens, "m_splashScreens.0" and ".1". Each fades from 0 to
            // 1, but only the first starts visible. Their UIWidget comes from DecorateByType,
            // which gives a TweenAlpha on an "m_splash" object a UITexture.
            for (int i = 0; i < splash.m_splashScreens.Length; i++)
            {
                TweenAlpha tween = splash.m_splashScreens[i];
                tween.from = 0f;
                tween.to = 1f;
                tween.GetComponent<UIWidget>().alpha = i == 0 ? 1f : 0f;
            }
            // Roots are recorded before activation so the list includes objects that stay
            // inactive.
            RecordRoots();
            Activate();
        }

        void BuildUI()
        {
            // The root and camera are not tops, so BuildTops never fills them. They are still
            // switched on by Activate.
            var root = new GameObject("UI Root");
            Hide(root);
            var uiRoot = (UIRoot)Add(root, typeof(UIRoot));
            // The design is 768 units wide, and the height follows the screen's shape (see
            // UIHeight).
            uiRoot.manualWidth = DesignWidth;
            uiRoot.manualHeight = UIHeight;
            var cam = new GameObject("Camera");
            Hide(cam);
            Add(cam, typeof(Camera));
            Add(cam, typeof(UICamera));

            Type[] tops =
            {
                typeof(AudioManager), typeof(QRCodeManager), typeof(ActivityIndicator),
                typeof(DataFetchingIndicator), typeof(PopupDialoguePage), typeof(RoundToEndDialogue),
                typeof(PopupTutorialPage), typeof(HowToPlayPage), typeof(CreditsPage), typeof(TodaysPrizePage),
                typeof(TutorialPage), typeof(TutorialPartsPage), typeof(HomePage), typeof(LaunchPage),
                typeof(DraftLobbyPage), typeof(DraftingPage), typeof(GameLoopNavigationBar), typeof(SettingsPage),
                typeof(RoosterPage), typeof(GameFeedPage), typeof(LeaderBoardPage), typeof(CongratulationsPage),
            };
            // Every top is created before any is built, so LinkTop can hand any page to a field of
            // another.
            foreach (Type t in tops) Top(t, null);
            ((HomePage)m_top[typeof(HomePage)]).isStartPage = true;
            // The order matters. Wire needs the built fields, and Activate comes last so that each
            // script wakes with all its references set.
            BuildTops();
            Wire();
            RecordRoots();
            Activate();
        }

        // the links between scripts that the scene makes and no field name tells
        void Wire()
        {
            var bar = (GameLoopNavigationBar)m_top[typeof(GameLoopNavigationBar)];
            // FillField leaves arrays of pages empty, so only this line sets the bar's pages:
            // settings, roster, feed and leaderboard, in swipe order.
            bar.m_navigatePages = new UI.UIPageBase[]
            {
                (UI.UIPageBase)m_top[typeof(SettingsPage)], (UI.UIPageBase)m_top[typeof(RoosterPage)],
                (UI.UIPageBase)m_top[typeof(GameFeedPage)], (UI.UIPageBase)m_top[typeof(LeaderBoardPage)],
            };
            // GetComponent assumes the object already carries a UIGrid. The cell width equals the
            // design width.
            bar.m_scrollGridTrans.GetComponent<UIGrid>().cellWidth = DesignWidth; // a page a cell

            // a card page's draft and detailed layouts; the cards stay active in both (the held card zooms out of
            // the draft row, the others hide by alpha)
            foreach (Type t in new[] { typeof(DraftingPage), typeof(RoosterPage) })
            {
                var cards = (CardDisplayPage)m_top[t];
                // Child returns the existing child of this name, so these are the same objects
                // that field placement created under "#m_draftOnlyUI" and "#m_draftDetailedUI".
                // Sizes lists both arrays as 0, so the build left them empty.
                cards.m_draftHideElements = new[] { Child("m_draftOnlyUI", cards.transform) };
                cards.m_detailedHideElements = new[] { Child("m_draftDetailedUI", cards.transform) };
            }

            var feed = (GameFeedPage)m_top[typeof(GameFeedPage)];
            var board = (LeaderBoardPage)m_top[typeof(LeaderBoardPage)];
            // Both the game feed and the leaderboard get a complete card fan, told apart by page
            // id.
            CardFan(feed.m_cardViewController, feed.m_playerCards, feed.m_playerDetailedCards, UI.UIConstants.ePageIDs.PID_GAMEFEEDPAGE);
            CardFan(board.m_cardViewController, board.m_playerCards, board.m_playerDetailedCards, UI.UIConstants.ePageIDs.PID_LEADERBOARDPAGE);

            // the game feed list is also the feed handler's
            GameFeedInfoHandler info = Add(feed.gameObject, typeof(GameFeedInfoHandler)) as GameFeedInfoHandler;
            // These are set before Build, so FillField finds them already filled and leaves them
            // on the page's own objects.
            info.m_gridGameFeed = feed.m_gridGameFeed;
            info.m_emptyGameFeedLabel = feed.m_emptyFeedLabel;
            Build(info, 1);

            // the leaderboard's two lists slide under a swipe catcher tagged "LeaderBoard"
            GameObject swipe = Child("LeaderBoardSwipeHandler", board.m_leaderBoardScrollView.transform);
            var lbSwipe = (LeaderBoardSwipeHandler)Add(swipe, typeof(LeaderBoardSwipeHandler));
            // The local list comes first, then the global one.
            lbSwipe.m_leaderBoardStats = new[] { board.m_localGrid, board.m_globalGrid };
            Add(swipe, typeof(BoxCollider));
            swipe.tag = "LeaderBoard";
            Build(lbSwipe, 1);

            // the prize's QR code shows on the winning page
            m_top[typeof(QRCodeManager)].transform.parent = m_top[typeof(CongratulationsPage)].transform;

            // each card page swipes its own zoomed card's stat box, while the page shows
            foreach (Type t in new[] { typeof(DraftingPage), typeof(RoosterPage) })
            {
                // Each card page gets a DetailSummarySwipeHandler under its own child, pointing
                // back at the page.
                var swipeDetail = (DetailSummarySwipeHandler)Add(Child("DetailSummarySwipeHandler", m_top[t].transform), typeof(DetailSummarySwipeHandler));
                swipeDetail.m_draftingPage = (CardDisplayPage)m_top[t];
            }

            // the drafting page's pro tips, the how-to-play carousel whose close button the settings page shows
            var drafting = (DraftingPage)m_top[typeof(DraftingPage)];
            // DecorateByType gives the controller its scroll container, four tip labels and a page
            // control.
            Build(Add(Child("ProTipsController", drafting.transform), typeof(ProTipsController)), 1);
            var howTo = (HowToPlayPage)m_top[typeof(HowToPlayPage)];
            var tuto = (TuitorialPageHandler)Add(Child("TuitorialPageHandler", howTo.m_howtoPlayHolder.transform), typeof(TuitorialPageHandler));
            // This is set before Build, so DecorateByType puts the tutorial's five pages under the
            // centre of this scroll view rather than a new one.
            tuto.m_scrollView = howTo.m_scrollView;
            Build(tuto, 1);
            ((SettingsPage)m_top[typeof(SettingsPage)]).m_tuitorialCloseButton = tuto.m_closeButton;
            // HandlerFields marks this handler "-", so AddHandlerButtons adds no button for it,
            // and this click is its only wiring.
            UIEventListener.Get(tuto.m_closeButton).onClick += go => howTo.OnCloseBtnClick();

            // popup tutorial types in the order of ePopupTutorialType; the app overview has eight pages
            var popup = (PopupTutorialPage)m_top[typeof(PopupTutorialPage)];
            // Sizes gives four popup tutorials. The index becomes the enum value, so item i is
            // tutorial type i.
            for (int i = 0; i < popup.m_popupTutotials.Length; i++)
            {
                var nav = (PopupTutorialNavHandler)Add(popup.m_popupTutotials[i], typeof(PopupTutorialNavHandler));
                nav.m_tutPopupType = (ePopupTutorialType)i;
                // The app introduction gets a scroll view, a centre and eight pages,
                // "m_navigatePages.0" to ".7". These are set before Build, so FillField sees a
                // non-empty array and keeps it.
                if (nav.m_tutPopupType == ePopupTutorialType.ePopupTutorialType_appIntroduction)
                {
                    GameObject scroll = Child("m_scrollView", nav.transform);
                    Add(scroll, typeof(UIScrollView));
                    Add(scroll, typeof(UIPanel));
                    GameObject center = Child("m_centerOnChild", scroll.transform);
                    Add(center, typeof(UICenterOnChild));
                    nav.m_navigatePages = Enumerable.Range(0, 8).Select(p => Child("m_navigatePages." + p, center.transform)).ToArray();
                }
                // Build uses depth 1 because these scripts sit one level under a top.
                Build(nav, 1);
            }

            // resolution handlers sit on their pages and share the pages' objects by name
            Build(Add(m_top[typeof(HomePage)].gameObject, typeof(HomePageHandler)), 1);
            Build(Add(m_top[typeof(SettingsPage)].gameObject, typeof(SettingsPageHandler)), 1);
            Build(Add(m_top[typeof(DraftLobbyPage)].gameObject, typeof(DraftLobbyResolutionHandler)), 1);
            Build(Add(drafting.gameObject, typeof(ResolutionHandler)), 1);
            Build(Add(m_top[typeof(RoosterPage)].gameObject, typeof(RosterResolutionHandler)), 1);
            var rosterLayout = (RosterPageResolutionHandler)Add(m_top[typeof(RoosterPage)].gameObject, typeof(RosterPageResolutionHandler));
            // Given the roster page's six card objects before Build, so the array is not replaced.
            rosterLayout.m_cards = ((RoosterPage)m_top[typeof(RoosterPage)]).m_playerCards.Select(c => c.gameObject).ToArray();
            Build(rosterLayout, 1);
            Build(Add(m_top[typeof(CongratulationsPage)].gameObject, typeof(CongratulationPageResolutionhandler)), 1);
            Build(Add(feed.gameObject, typeof(GameFeedResolutionhandler)), 1);
            Build(Add(board.gameObject, typeof(LeaderboardGameFeedResolutionhandler)), 1);
        }

        // a page's card fan: its cards are the fan's items and its detailed cards the coverflow's; the fan, its main
        // controller and the coverflow are siblings, since each hides the other
        void CardFan(CardViewController fan, PlayerCard[] cards, PlayerDetailedCard[] detailed, UI.UIConstants.ePageIDs page)
        {
            // Relies on FillField having already created the fan's main controller and the main
            // controller's coverflow.
            fan.m_pageID = page;
            MainController main = fan.m_mainController;
            CoverflowViewController cover = main.m_coverflowViewController;
            // Links run both ways: the controller back to the fan, and the coverflow back to the
            // controller.
            main.m_cardViewController = fan;
            cover.m_mainController = main;
            cover.m_displayDetailedCards = true;
            ((DetailSummarySwipeHandler)Add(cover.gameObject, typeof(DetailSummarySwipeHandler))).m_coverflowVC = cover; // swipes the front card's stat box
            // Fresh lists replace the empty ones FillField made. They are filled in card order, so
            // list index equals card index.
            fan.m_cardItems = new List<CardItem>();
            cover.m_detailedCards = new List<CoverflowItem>();
            for (int i = 0; i < cards.Length; i++)
            {
                // Each hand card carries four parts: a CardItem, a ping-pong mover, a coverflow
                // item that starts disabled, and a CardController holding all of them.
                GameObject go = cards[i].gameObject;
                var item = (CardItem)Add(go, typeof(CardItem));
                item.m_index = i;
                item.m_pageID = page;
                // The card's background sprite is the widget the fan moves.
                item.m_cardWidget = cards[i].m_bgSprite;
                item.m_mainController = main;
                item.m_cardViewController = fan;
                var ping = (CardPositionPingPong)Add(go, typeof(CardPositionPingPong));
                ping.m_cardViewController = fan;
                ping.m_mainController = main;
                var coverItem = (CoverflowItem)Add(go, typeof(CoverflowItem));
                coverItem.enabled = false; // a hand card until the coverflow takes it
                coverItem.m_index = i;
                coverItem.m_pageID = page;
                coverItem.m_mainController = main;
                coverItem.m_cardViewController = fan;
                var controller = (CardController)Add(go, typeof(CardController));
                controller.m_playerCardComp = cards[i];
                // This is the collider on the card's object, or null when the object has none.
                controller.m_colliderComp = go.GetComponent<BoxCollider>();
                controller.m_cardItemComp = item;
                controller.m_coverflowItemComp = coverItem;
                controller.m_pingPongComp = ping;
                fan.m_cardItems.Add(item);

                GameObject dgo = detailed[i].gameObject;
                // Each detailed card is moved beside the coverflow and kept inactive when Activate
                // runs.
                dgo.transform.parent = cover.transform.parent; // shown by the coverflow when it opens
                m_inactive.Add(dgo);
                var dItem = (CoverflowItem)Add(dgo, typeof(CoverflowItem));
                dItem.m_isDetailedCard = true;
                dItem.m_index = i;
                dItem.m_pageID = page;
                dItem.m_mainController = main;
                dItem.m_cardViewController = fan;
                cover.m_detailedCards.Add(dItem);
                // DetailSummaryPageHandler is there because DecorateByType adds it to every
                // PlayerDetailedCard.
                dgo.GetComponent<DetailSummaryPageHandler>().m_isShowingInCoverflow = true;
            }
        }

        // ------------------------------------------------------------------ building

        Component Top(Type t, string name)
        {
            // The name defaults to the type's name, so Top(typeof(HomePage), null) makes an object
            // called "HomePage".
            GameObject go = new GameObject(name ?? t.Name);
            Hide(go);
            Component c = Add(go, t);
            // A second Top for the same type replaces the first in m_top.
            m_top[t] = c;
            return c;
        }

        void BuildTops()
        {
            foreach (Component c in m_top.Values.ToList())
            {
                // m_root follows the top being built, so LinkShared finds controllers only in that
                // top's tree.
                m_root = c.gameObject;
                Build(c, 0);
            }
        }

        // activates the built objects, children first and then the roots in order, so each Awake runs when its
        // root turns active with every field set
        void Activate()
        {
            // Objects with a parent are switched on from the most recently created back to the
            // first. Objects listed in m_inactive, or destroyed since creation, are skipped.
            for (int i = m_created.Count - 1; i >= 0; i--)
            {
                GameObject go = m_created[i];
                if (go && go.transform.parent != null && !m_inactive.Contains(go)) go.SetActive(true);
            }
            // Roots come last and in creation order. Turning a root on is what makes its whole
            // tree active in the hierarchy.
            foreach (GameObject go in m_created)
                if (go && go.transform.parent == null && !m_inactive.Contains(go)) go.SetActive(true);
        }

        void RecordRoots()
        {
            // Destroyed roots from earlier loads are dropped first. This builder's parentless
            // objects are then added, so roots from several loads can sit side by side.
            Roots.RemoveAll(go => !go);
            Roots.AddRange(m_created.Where(go => go && go.transform.parent == null));
        }

        void Hide(GameObject go)
        {
            // A new GameObject starts active. It is switched off immediately so components added
            // later do not wake before their fields are set.
            go.SetActive(false);
            m_created.Add(go);
        }

        GameObject Child(string name, Transform parent)
        {
            if (parent != null)
            {
                // Looks only at the direct children with this exact name, which lets later code
                // reuse an object made earlier.
                Transform found = parent.Find(name);
                if (found != null) return found.gameObject;
            }
            GameObject go = new GameObject(name);
            Hide(go);
            if (parent != null) go.transform.parent = parent;
            // The StartInactive check applies only to newly made objects. A null parent makes the
            // object a root.
            if (StartInactive.Contains(name)) m_inactive.Add(go);
            return go;
        }

        // a child for a GameObject or Transform field, with the components its name implies
        GameObject Named(string name, Transform parent)
        {
            GameObject go = Child(name, parent);
            // Decorates by the part before the first '.', so "m_playerCards.0" is decorated as
            // "m_playerCards".
            DecorateByName(go, name.Split('.')[0]);
            return go;
        }

        Component Add(GameObject go, Type t)
        {
            // A field typed as the abstract Collider gets a BoxCollider.
            if (t == typeof(Collider)) t = typeof(BoxCollider);
            Component c = go.GetComponent(t);
            // An existing component of that type is returned, so adding the same type twice is
            // harmless.
            if (c != null) return c;
            c = go.AddComponent(t);
            // Tweens start disabled, so none plays when the scene turns on.
            if (c is UITweener tween) tween.enabled = false;
            return c;
        }

        // the UI is laid out for a width of 768 units; its height follows the screen's shape (1024 on a 3:4 screen),
        // and the top anchors sit at the top edge
        const int DesignWidth = 768;
        /// <summary>
        /// Equals 768 × height ÷ width, rounded. For example, 720x1280 gives 768 × 1280 ÷ 720 =
        /// 1365.33, which rounds to 1365. Max guards against a width of zero.
        /// </summary>
        static int UIHeight { get { return (int)Math.Round((double)DesignWidth * Screen.height / Math.Max(1, Screen.width)); } }

        static bool IsProject(Type t) { return t.Assembly == GameAssembly; }

        /// <summary>
        /// GameObject or any component type, meaning the field types that need an object built.
        /// </summary>
        static bool IsObjectType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            // Walks from the type up through its project bases, inserting each at the front.
            // Base-class fields are therefore filled before derived ones.
            for (Type b = t; b != null && IsProject(b); b = b.BaseType) chain.Insert(0, b);
            foreach (Type b in chain)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>
        /// An exact "Type.field" entry on the type or any project base wins over every "Type.*"
        /// wildcard. For example, PopupDialoguePage.m_yesBtnText gives "m_yesBtn", not
        /// "m_holderGO". Null means no rule.
        /// </summary>
        static string Lookup(Dictionary<string, string> table, Type t, string field)
        {
            for (Type b = t; b != null && IsProject(b); b = b.BaseType)
            {
                if (table.TryGetValue(b.Name + "." + field, out string v)) return v;
            }
            for (Type b = t; b != null && IsProject(b); b = b.BaseType)
            {
                if (table.TryGetValue(b.Name + ".*", out string v)) return v;
            }
            return null;
        }

        void Build(Component c, int depth)
        {
            // A null component, or one already built, returns at once.
            if (c == null || !m_built.Add(c)) return;
            DecorateByType(c);
            // Engine and NGUI components, and anything past MaxDepth, are only decorated.
            if (!IsProject(c.GetType()) || depth > MaxDepth) return;
            // Each field's object goes under the script's own object unless a Parents rule says
            // otherwise.
            foreach (FieldInfo f in Fields(c.GetType())) FillField(c, c, f, c.transform, depth);
            // Runs after the fields so that a field named in HandlerFields already holds its
            // object.
            AddHandlerButtons(c);
        }

        // the transform a field's child goes under
        Transform ParentFor(Component owner, object holder, FieldInfo f, Transform fallback, int depth, int index)
        {
            // Fields of a serializable group, whose holder is not a component, ignore Parents and
            // stay under the group.
            if (!(holder is Component)) return fallback;
            string where = Lookup(Parents, owner.GetType(), f.Name);
            // No rule, or a rule naming the field itself, keeps the default parent.
            if (where == null || where == f.Name) return fallback;
            if (where == "") return owner.transform;
            // "@top" returns a null parent, which makes the object a scene root.
            if (where == "@top") return null;
            if (where == "@parent") return owner.transform.parent;
            if (where.StartsWith("#"))
            {
                string name = where.Substring(1);
                // "#name" finds or creates a plain child of the script's object.
                return Child(name, owner.transform).transform;
            }
            // A rule naming another field, optionally with an index as in "m_gridScrollView.1",
            // places the object under that field's object. That field is filled first so its
            // object exists.
            string[] parts = where.Split('.');
            FieldInfo pf = owner.GetType().GetField(parts[0], BindingFlags.Public | BindingFlags.Instance);
            if (pf == null) return fallback;
            // When the other field's rule names this field back, the default is used, which stops
            // endless mutual recursion.
            if (Lookup(Parents, owner.GetType(), pf.Name) == f.Name) return fallback;
            FillField(owner, owner, pf, owner.transform, depth);
            object v = pf.GetValue(owner);
            if (v is Array arr)
            {
                // Without an explicit index, item i of an array goes under item i of the parent
                // array, and a lone field under item 0.
                int i = parts.Length > 1 ? int.Parse(parts[1]) : Math.Max(index, 0);
                v = i < arr.Length ? arr.GetValue(i) : null;
            }
            // A missing or unusable value falls back to the default parent.
            return (v as GameObject)?.transform ?? (v as Component)?.transform ?? fallback;
        }

        void FillField(Component owner, object holder, FieldInfo f, Transform parent, int depth)
        {
            Type ft = f.FieldType;
            object cur = f.GetValue(holder);
            // A field already holding a live Unity object is kept. A destroyed one counts as empty
            // and is rebuilt.
            if (cur is Object uo && uo) return;
            // A non-empty array is kept as it is, which lets Wire preset arrays before Build.
            if (cur is Array ca && ca.Length > 0) return;
            // Primitives, enums and strings are left untouched.
            if (ft.IsValueType && ft.IsPrimitive || ft.IsEnum || ft == typeof(string)) return;
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                // List fields get an empty list and nothing more; no items are built for them.
                if (cur == null) f.SetValue(holder, Activator.CreateInstance(ft)); // serialized lists are never null
                return;
            }

            object v = null;
            // "-" leaves the field null for the code to set.
            if (holder is Component && Lookup(Parents, owner.GetType(), f.Name) == "-") return;
            if (ft == typeof(GameObject))
            {
                v = Named(f.Name, ParentFor(owner, holder, f, parent, depth, -1));
            }
            else if (ft == typeof(Transform))
            {
                v = Named(f.Name, ParentFor(owner, holder, f, parent, depth, -1)).transform;
            }
            else if (typeof(Component).IsAssignableFrom(ft))
            {
                // A component field is first linked to a shared controller in the current tree,
                // then to an existing top page, and only otherwise gets a new child object of its
                // own.
                v = LinkShared(ft) ?? LinkTop(ft) ?? MakeComponent(f.Name, ParentFor(owner, holder, f, parent, depth, -1), ft, depth);
            }
            else if (ft.IsArray && IsObjectType(ft.GetElementType()))
            {
                Type et = ft.GetElementType();
                // Arrays of pages are left empty here; Wire sets them.
                if (typeof(UI.UIPageBase).IsAssignableFrom(et)) return;
                // The length comes from Sizes and defaults to 1. For example, m_playerCards gives
                // six items, named "m_playerCards.0" to "m_playerCards.5".
                int n = SizeOf(owner.GetType(), f.Name);
                Array arr = Array.CreateInstance(et, n);
                for (int i = 0; i < n; i++)
                {
                    Transform p = ParentFor(owner, holder, f, parent, depth, i);
                    string name = f.Name + "." + i;
                    object item = et == typeof(GameObject) ? Named(name, p)
                        : et == typeof(Transform) ? (object)Named(name, p).transform
                        : MakeComponent(name, p, et, depth);
                    arr.SetValue(item, i);
                }
                v = arr;
            }
            else if (IsProject(ft) && (ft.IsValueType || ft.IsClass) && !typeof(Object).IsAssignableFrom(ft)
                     && (ft.Attributes & TypeAttributes.Serializable) != 0 && Fields(ft).Any(g => IsObjectType(g.FieldType) || g.FieldType.IsArray))
            {
                v = FillGroup(owner, cur ?? Activator.CreateInstance(ft), f.Name, ParentFor(owner, holder, f, parent, depth, -1), depth);
            }
            else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract)
            {
                // Any other concrete Unity object is created through its constructor, nonpublic
                // ones included. A failure leaves the field null.
                try { v = Activator.CreateInstance(ft, true); } catch (Exception) { }
            }
            if (v != null) f.SetValue(holder, v);
        }

        // a [Serializable] group of UI references: a holder named after the field; its "...UIGO" root holds the rest
        object FillGroup(Component owner, object group, string name, Transform parent, int depth)
        {
            // The holder is named after the field and sits under the field's parent.
            GameObject holderGo = Child(name, parent);
            Transform inner = holderGo.transform;
            // The first GameObject field whose name ends in "UIGO" becomes the group's root, and
            // the other fields go under it.
            FieldInfo rootField = Fields(group.GetType()).FirstOrDefault(g => g.FieldType == typeof(GameObject) && g.Name.EndsWith("UIGO"));
            if (rootField != null)
            {
                FillField(owner, group, rootField, inner, depth);
                // The root field was filled by the call above, because the "-" rule is checked
                // only for component holders.
                inner = ((GameObject)rootField.GetValue(group)).transform;
            }
            foreach (FieldInfo g in Fields(group.GetType()))
            {
                if (g == rootField) continue;
                // Components whose name contains "TextLabel" are skipped and left null.
                if (typeof(Component).IsAssignableFrom(g.FieldType) && g.Name.Contains("TextLabel")) continue; // found by name
                FillField(owner, group, g, inner, depth);
            }
            if (rootField != null)
            {
                GameObject root = (GameObject)rootField.GetValue(group);
                // Adds "Multiplier" (only for cards) and "Points" labels under the group's root.
                if (name == "m_captainsInfoUI" && owner is CardBase) Add(Child("Multiplier", root.transform), typeof(UILabel));
                if (name == "m_scoreInfoUI") Add(Child("Points", root.transform), typeof(UILabel));
            }
            return group;
        }

        Component MakeComponent(string name, Transform parent, Type t, int depth)
        {
            // Only Collider is swapped for a concrete type; other abstract types are passed on
            // unchanged.
            if (t.IsAbstract) t = t == typeof(Collider) ? typeof(BoxCollider) : t;
            GameObject go = Child(name, parent);
            Component c = Add(go, t);
            // Depth grows by one for each nested component. At the limit, the component is
            // decorated but its fields stay empty.
            if (depth < MaxDepth) Build(c, depth + 1);
            else DecorateByType(c);
            return c;
        }

        object LinkShared(Type t)
        {
            // Applies only to the three shared controller types, and only while a top is being
            // built.
            if (!Shared.Contains(t) || m_root == null) return null;
            // Inactive objects are included. The first match in the top's tree is used, and null
            // lets the caller build a new one.
            return m_root.GetComponentsInChildren<Component>(true).FirstOrDefault(c => t.IsInstanceOfType(c));
        }

        object LinkTop(Type t)
        {
            // Only fields typed as a page link to tops. The first top whose type fits is returned.
            if (!typeof(UI.UIPageBase).IsAssignableFrom(t)) return null;
            foreach (var kv in m_top) if (t.IsAssignableFrom(kv.Key)) return kv.Value;
            return null;
        }

        static int SizeOf(Type owner, string field)
        {
            // A "Type.field" entry on the type or any base wins. Then the bare field name is
            // tried, and otherwise the size is 1. For example,
            // PopupTutorialNavHandler.m_navigatePages gives 5, while m_draftHideElements gives 0,
            // an empty array.
            for (Type b = owner; b != null; b = b.BaseType)
                if (Sizes.TryGetValue(b.Name + "." + field, out int n)) return n;
            return Sizes.TryGetValue(field, out int m) ? m : 1;
        }

        // the components a script's object needs besides its fields
        void DecorateByType(Component c)
        {
            GameObject go = c.gameObject;
            // Pages and cards get a UIPanel, and cards also get a collider.
            if (c is UI.UIPageBase) Add(go, typeof(UIPanel));
            if (c is CardBase)
            {
                Add(go, typeof(UIPanel));
                Add(go, typeof(BoxCollider));
            }
            // CardAnimation is built at depth 2. Its fields go under the "#m_cardCompoParent"
            // child named in Parents.
            if (c is PlayerCard) Build(Add(go, typeof(CardAnimation)), 2);
            if (c is PlayerDetailedCard)
            {
                Add(go, typeof(SwipeDetector));
                var summary = (DetailSummaryPageHandler)Add(go, typeof(DetailSummaryPageHandler));
                // The stat box is a child tagged "DetailedSummary" with a collider.
                GameObject box = Child("StatBox", go.transform);
                Add(box, typeof(BoxCollider));
                box.tag = "DetailedSummary";
                Build(summary, 2);
            }
            // The keep and discard fades, recognised by their object's name, run from 0 to 1.
            if (c is TweenAlpha fade && (go.name.Contains("keep") || go.name.Contains("discard")))
            {
                fade.from = 0f;
                fade.to = 1f;
            }
            if (c is UIScrollView) Add(go, typeof(UIPanel));
            if (c is UIGrid) Add(go, typeof(UIWidget));
            if (c is UIInput input)
            {
                Add(go, typeof(BoxCollider));
                input.label = (UILabel)Add(Child("Label", go.transform), typeof(UILabel));
            }
            if (c is UITweener && go.GetComponent<UIWidget>() == null)
            {
                // A tween with no widget gets one: a UILabel when the name contains "Label", a
                // UITexture for a splash fade, and otherwise a UISprite. A new label then goes
                // through this method again for its label rules.
                Component w = Add(go, go.name.Contains("Label") ? typeof(UILabel) : c is TweenAlpha && go.name.StartsWith("m_splash") ? typeof(UITexture) : typeof(UISprite));
                if (w is UILabel) DecorateByType(w);
            }
            if (c is UILabel label)
            {
                // The keep and discard labels get their text here. The four timer labels named
                // below get a LabelBlinker.
                if (go.name.Contains("keepLabel")) label.text = "KEEP";
                if (go.name.Contains("discardLabel")) label.text = "DISCARD";
                if (go.name == "m_timeLeft" || go.name == "m_timeLabel" || go.name == "m_remaingTime" || go.name == "m_timeLeftLabel")
                    Add(go, typeof(LabelBlinker));
            }
            if (c is AudioManager) Add(go, typeof(AudioSource));
            if (c is MainController main)
            {
                // m_acTimeStep is set to 0.05. The "SemiTransparentPanel" child made here is the
                // one the "#SemiTransparentPanel" rule reuses for m_semiTransparentBg.
                main.m_acTimeStep = 0.05f;
                Add(Child("SemiTransparentPanel", go.transform), typeof(UIPanel));
            }
            // The activity indicator, the data-fetching indicator and the coverflow view each get
            // a collider.
            if (c is ActivityIndicator || c is DataFetchingIndicator || c is CoverflowViewController) Add(go, typeof(BoxCollider));
            if (c is CoverflowTouchCatcher || c is DBDragHandler)
            {
                Add(go, typeof(UIWidget));
                Add(go, typeof(BoxCollider));
            }
            if (c is UINavigationBar)
            {
                // Decoration runs before the fields are filled. The "#m_scrollView" rules for
                // m_grid and m_scrollGridTrans therefore find these objects instead of making new
                // ones.
                GameObject scroll = Child("m_scrollView", go.transform);
                Add(scroll, typeof(UIScrollView));
                Add(scroll, typeof(UIPanel));
                GameObject grid = Child("m_scrollGridTrans", scroll.transform);
                Add(grid, typeof(UICenterOnChild));
                Add(grid, typeof(UIGrid));
            }
            if (c is ProTipsController)
            {
                Transform container = Child("m_scrollContainer", Child("m_scrollView", go.transform).transform).transform;
                ((UICenterOnChild)Add(container.gameObject, typeof(UICenterOnChild))).nextPageThreshold = 10f; // pages: the dots hear each tip centred
                Add(container.gameObject, typeof(UIGrid));
                Add(container.gameObject, typeof(UIPageControlSync));
                // The tip labels are named "tip.0" to "tip.3".
                for (int i = 0; i < 4; i++) Add(Child("tip." + i, container), typeof(UILabel));
                Add(Child("PageControl", go.transform), typeof(UIPageControl));
            }
            if (c is TuitorialPageHandler tutorial)
            {
                // the pages go under the centre of the scroll view the handler reads (the how-to-play page's)
                Transform scroll = tutorial.m_scrollView != null ? tutorial.m_scrollView.transform : Child("m_scrollView", go.transform).transform;
                // The pages are named "page.0" to "page.4" and sit under the centre.
                Transform center = Child("m_centerOnChild", scroll).transform;
                for (int i = 0; i < 5; i++) Child("page." + i, center);
            }
            // Every UICenterOnChild also gets a grid to centre on.
            if (c is UICenterOnChild) Add(go, typeof(UIGrid));
            // Each card view controller gets a UIWidget child named "m_cardYOffsetAnchor".
            if (c is CardViewController) Add(Child("m_cardYOffsetAnchor", go.transform), typeof(UIWidget));
        }

        // components implied by a field's name: buttons, grids, scroll views, star and dot sprites, top anchors
        void DecorateByName(GameObject go, string name)
        {
            // Matching ignores case. Names with "btn" or "button" win over all other branches, so
            // "m_gridScrollView" falls to the scroll view branch because it contains "scrollview".
            string n = name.ToLowerInvariant();
            if (n.Contains("btn") || n.Contains("button"))
            {
                Add(go, typeof(BoxCollider));
                Add(go, typeof(UIButton));
            }
            else if (n.Contains("grid") && !n.Contains("scrollview"))
            {
                Add(go, typeof(UIGrid));
                Add(go, typeof(UIWidget));
            }
            else if (n.Contains("scrollview"))
            {
                Add(go, typeof(UIScrollView));
                Add(go, typeof(UIPanel));
            }
            else if (n.Contains("star") || n.Contains("dot")) Add(go, typeof(UISprite));
            // Top anchors are raised by half the UI height, to 682.5 on a 720x1280 screen.
            if (n.StartsWith("m_topanchor")) go.transform.localPosition = new Vector3(0f, UIHeight / 2f, 0f);
        }

        // a button named after each public click handler of the script that no code registers
        void AddHandlerButtons(Component c)
        {
            Type t = c.GetType();
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only public void instance methods declared in project types are considered.
                // Properties and other special names are excluded.
                if (!IsProject(m.DeclaringType) || m.ReturnType != typeof(void) || m.IsSpecialName) continue;
                // Names containing "Click" or ending in "Press" qualify, except the exact names
                // OnClick and OnPress.
                if (!(m.Name.Contains("Click") || m.Name.EndsWith("Press")) || m.Name == "OnClick" || m.Name == "OnPress") continue;
                ParameterInfo[] ps = m.GetParameters();
                // Only handlers with no parameters or a single GameObject parameter are wired.
                if (ps.Length > 1 || (ps.Length == 1 && ps[0].ParameterType != typeof(GameObject))) continue;
                // A registered handler is matched by the class that declares it, not the script's
                // own type.
                if (Registered.Contains(m.DeclaringType.Name + "." + m.Name)) continue;
                string field = Lookup(HandlerFields, t, m.Name);
                if (field == "-") continue;

                Transform parent = c.transform;
                // HandlerParents is checked first, then the script's "Type.*" rule. "#name" means
                // a child; a field name means that field's object; anything else keeps the
                // script's own object.
                string where = Lookup(HandlerParents, t, m.Name) ?? Lookup(Parents, t, "*");
                if (where != null && where.StartsWith("#")) parent = Child(where.Substring(1), c.transform).transform;
                else if (where != null && where != "" && where != "@top" && where != "-")
                {
                    FieldInfo pf = t.GetField(where);
                    object pv = pf?.GetValue(c);
                    parent = (pv as GameObject)?.transform ?? (pv as Component)?.transform ?? parent;
                }
                // A HandlerFields entry reuses that field's object as the button. Otherwise a
                // button named after the method is made, and a name containing "Btn" also picks up
                // button parts from DecorateByName.
                GameObject button = field != null ? (GameObject)t.GetField(field).GetValue(c) : Named(m.Name, parent);
                Add(button, typeof(BoxCollider));
                Add(button, typeof(UIButton));
                // Each handler gets its own copies for the closure.
                MethodInfo method = m;
                Component target = c;
                UIEventListener.Get(button).onClick += go =>
                {
                    // A one-parameter handler receives the clicked GameObject.
                    method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { go } : null);
                };
            }
        }
    }
}
