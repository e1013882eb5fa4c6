// What the addition and subtraction activities share in the scene: the operation row (operand and answer
// borders, operator and equal signs, the digit labels that can be dragged away), the ball zones with their
// pearls and ten bars, the octopus, the help hand, the drawer with its digit pieces 0 to 9, the input readers,
// and the home and mode buttons. NGUI 2.x: a widget's size is its localScale, and under "UI Root" one local
// unit is one pixel (ResolutionManager's multiplier is 1 on the player's 1280x800 screen).
using System.Collections.Generic;
using Selbenix.Framework;
using Selbenix.Framework.Interface.Button;
using Selbenix.Framework.Interface.Image;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Holds every part built by Build so that each operation's panel can attach its own managers
    /// and wire them. The fields are filled only by Build, so an instance made any other way has
    /// them all null.
    /// </summary>
    public class ActivityKit
    {
        /// <summary>
        /// m_panel is the root that the operation panels return. The display and balls managers of
        /// each operation are added onto m_display and m_balls.
        /// </summary>
        public GameObject m_panel;
        public GameObject m_display;
        public GameObject m_balls;

        public UISprite m_leftBorder;
        public UISprite m_operator;
        public UISprite m_rightBorder;
        public UISprite m_equal;
        public UISprite m_answerBorder;
        /// <summary>
        /// Of the five labels, only m_leftTenLabel is a plain label. The other four come from
        /// DigitLabel and can be dragged back out of their border.
        /// </summary>
        public UILabel m_leftUnitLabel;
        public UILabel m_leftTenLabel;
        public UILabel m_rightLabel;
        public UILabel m_answerTenLabel;
        public UILabel m_answerUnitLabel;

        /// <summary>
        /// These are the zone sprites returned by OperandBalls. Wire passes only the right one on,
        /// and the addition panel passes the left one itself.
        /// </summary>
        public UISprite m_leftArea;
        public UISprite m_rightArea;
        public LeftOpBallsManager m_leftBalls;
        public RightOpBallsManager m_rightBalls;
        /// <summary>
        /// Both operations use this addition-typed answer manager.
        /// </summary>
        public AnswerBallsAddManager m_answerBalls;
        public PieuvreManager m_pieuvre;

        /// <summary>
        /// m_inputReader is tied to the drawer of digit pieces, and m_inputReaderCustom to the
        /// drawer of pearls.
        /// </summary>
        public InputReader m_inputReader;
        public InputReaderCustom m_inputReaderCustom;

        /// <summary>Builds the panel and its shared parts; the operator sign shows operatorImage.</summary>
        public static ActivityKit Build(Transform parent, string name, string operatorImage)
        {
            ActivityKit kit = new ActivityKit();
            // The name given here is also the analytics identifier that Activity() sets later.
            kit.m_panel = SceneKit.Panel(parent, name);
            Transform panel = kit.m_panel.transform;

            // The operation row is raised 120 units. Its children's positions are relative to this
            // object.
            kit.m_display = SceneKit.Obj(panel, "Display", new Vector3(0, 120, 0));
            Transform display = kit.m_display.transform;
            // Along x the row places the left operand at -515, its labels at -390, the operator at
            // -40, the right operand at -134, the equal sign and right labels at 0, the answer
            // labels at 320 and the answer at 465.
            kit.m_leftBorder = Sprite(SceneKit.Obj(display, "LeftOperand", new Vector3(-515, 0, 0)).transform, "Border", "border");
            Transform leftLabels = SceneKit.Obj(display, "LeftLabels", new Vector3(-390, 0, 0)).transform;
            // The unit label resets against the left border, while the ten label beside it has no
            // drag components.
            kit.m_leftUnitLabel = DigitLabel(leftLabels, "UnitLabel", kit.m_leftBorder);
            kit.m_leftTenLabel = SceneKit.Label(leftLabels, "TenLabel", string.Empty);
            kit.m_operator = Sprite(SceneKit.Obj(display, "Operator", new Vector3(-40, 0, 0)).transform, "Sign", operatorImage);
            kit.m_rightBorder = Sprite(SceneKit.Obj(display, "RightOperand", new Vector3(-134, 0, 0)).transform, "Border", "border");
            kit.m_rightLabel = DigitLabel(SceneKit.Obj(display, "RightLabels", Vector3.zero).transform, "Label", kit.m_rightBorder);
            // Registers the WrongRightOpAnimation clip on the right label, paired with the handler
            // name handleWrongAnimationEnd.
            SceneKit.Animation(kit.m_rightLabel.gameObject, new AnimationClip("WrongRightOpAnimation", 1f, 1f, "handleWrongAnimationEnd"));
            kit.m_equal = Sprite(SceneKit.Obj(display, "Equal", Vector3.zero).transform, "Sign", "equal");
            kit.m_answerBorder = Sprite(SceneKit.Obj(display, "Answer", new Vector3(465, 0, 0)).transform, "Border", "border");
            Transform answerLabels = SceneKit.Obj(display, "AnswerLabels", new Vector3(320, 0, 0)).transform;
            kit.m_answerTenLabel = DigitLabel(answerLabels, "TenLabel", kit.m_answerBorder);
            SceneKit.Animation(kit.m_answerTenLabel.gameObject, new AnimationClip("WrongAnswerLabelAnimation", 1f, 1f, "handleWrongAnimationEnd"));
            kit.m_answerUnitLabel = DigitLabel(answerLabels, "UnitLabel", kit.m_answerBorder);
            // The unit label takes the same WrongAnswerLabelAnimation clip as the ten label, plus
            // a second clip of its own.
            SceneKit.Animation(kit.m_answerUnitLabel.gameObject,
                new AnimationClip("WrongAnswerLabelAnimation", 1f, 1f, "handleWrongAnimationEnd"),
                new AnimationClip("WrongAnswerUnitLabelAnimation", 1f, 1f, "handleWrongAnimationEnd"));

            kit.m_balls = SceneKit.Obj(panel, "Balls", Vector3.zero);
            Transform balls = kit.m_balls.transform;
            // The hand is made before any ball manager because all three managers (left, right and
            // answer) are given this one instance.
            HelpHandAnimation hand = SceneKit.Obj(balls, "HelpHand", new Vector3(0, -200, 0), typeof(UISprite)).AddComponent<HelpHandAnimation>();
            Image(hand.gameObject, "hand", new Vector3(80, 80, 1));
            SceneKit.Animation(hand.gameObject, new AnimationClip("HelpHandAnimation", 1.5f, 1.5f, "handleEndAnim"));

            // The pearl ids are kept from overlapping: the left operand has 10 pearls with ids 10
            // to 19 and the right has 9 with ids 20 to 28. The answer has 10 with ids 30 to 39 and
            // its extra row 9 with ids 40 to 48. The drawer's digit pieces use ids 0 to 9.
            kit.m_leftBalls = SceneKit.Obj(balls, "LeftBalls", new Vector3(-420, -100, 0)).AddComponent<LeftOpBallsManager>();
            kit.m_leftArea = OperandBalls(kit.m_leftBalls, 10, 10, hand);
            // Only the left operand and the answer get a ten bar. The right operand has none.
            SceneKit.Set(kit.m_leftBalls, "m_tenBar", TenBar(kit.m_leftBalls.transform));
            kit.m_rightBalls = SceneKit.Obj(balls, "RightBalls", new Vector3(80, -100, 0)).AddComponent<RightOpBallsManager>();
            kit.m_rightArea = OperandBalls(kit.m_rightBalls, 9, 20, hand);

            kit.m_answerBalls = SceneKit.Obj(balls, "AnswerBalls", new Vector3(420, 100, 0)).AddComponent<AnswerBallsAddManager>();
            Transform answer = kit.m_answerBalls.transform;
            SceneKit.Set(kit.m_answerBalls, "m_areaBalls", Area(answer));
            Transform answerContainer = SceneKit.Obj(answer, "Container", Vector3.zero).transform;
            // The extra row sits 290 units below the answer's main pearls.
            Transform extraContainer = SceneKit.Obj(answer, "ExtraContainer", new Vector3(0, -290, 0)).transform;
            // Both arrays are kept locally because the balls drawer below is filled from them.
            BallsScript[] answerBalls = Balls(answerContainer, 10, 30);
            BallsScript[] extraBalls = Balls(extraContainer, 9, 40);
            SceneKit.Set(kit.m_answerBalls, "m_positioningContainer", answerContainer);
            SceneKit.Set(kit.m_answerBalls, "m_positioningContainerExtra", extraContainer);
            SceneKit.Set(kit.m_answerBalls, "m_listBalls", answerBalls);
            SceneKit.Set(kit.m_answerBalls, "m_listExtraBalls", extraBalls);
            SceneKit.Set(kit.m_answerBalls, "m_tenBar", TenBar(answer));
            SceneKit.Set(kit.m_answerBalls, "m_helpHand", hand);

            // The octopus sits at the same height as the operation row, 120 units up.
            GameObject octopus = SceneKit.Obj(panel, "Pieuvre", new Vector3(0, 120, 0));
            kit.m_pieuvre = octopus.AddComponent<PieuvreManager>();
            // There are two erase clips, a first and a second part, in each direction (LTR and
            // RTL). Each part is paired with its own handler name.
            SceneKit.Animation(octopus,
                new AnimationClip("PieuvreEraseFirstPartLTR", 1.5f, 1.5f, "handleEraseFirstPartEnd"),
                new AnimationClip("PieuvreEraseSecondPartLTR", 1.5f, 1.5f, "handleEraseSecondPartEnd"),
                new AnimationClip("PieuvreEraseFirstPartRTL", 1.5f, 1.5f, "handleEraseFirstPartEnd"),
                new AnimationClip("PieuvreEraseSecondPartRTL", 1.5f, 1.5f, "handleEraseSecondPartEnd"));
            GameObject swimmer = SceneKit.Obj(octopus.transform, "Container");
            SceneKit.Set(kit.m_pieuvre, "m_pieuvreContainer", swimmer);
            // The three pose sprites are stored in the order neutre, nage, droite.
            SceneKit.Set(kit.m_pieuvre, "m_listSprite", new UISprite[] {
                Sprite(swimmer.transform, "Neutre", "neutre"), Sprite(swimmer.transform, "Nage", "nage"), Sprite(swimmer.transform, "Droite", "droite")
            });
            // Sets every UISprite under the container to 200x200. At this point those are the
            // three pose sprites just made.
            foreach (UISprite sprite in swimmer.GetComponentsInChildren<UISprite>())
            {
                sprite.transform.localScale = new Vector3(200, 200, 1);
            }

            // The drawer sits 350 units below the centre.
            GameObject drawer = SceneKit.Obj(panel, "Drawer", new Vector3(0, -350, 0));
            VirtualDrawer pieces = drawer.AddComponent<VirtualDrawer>();
            for (int digit = 0; digit <= 9; digit++)
            {
                // The x position is -450 + 100 × digit, so piece 0 is at -450, piece 5 at 50 and
                // piece 9 at 450. With pieces 80 wide, this leaves a 20-unit gap between
                // neighbours.
                GameObject piece = SceneKit.Obj(drawer.transform, "Piece" + digit, new Vector3(-450 + 100 * digit, 0, 0), typeof(UISprite));
                Image(piece, "digit-" + digit, new Vector3(80, 90, 1));
                DraggablePiece draggable = piece.AddComponent<DraggablePiece>();
                SceneKit.Set(draggable, "pieceId", digit);
                // Pieces are added in digit order, so the index in m_draggablePieces equals the
                // pieceId.
                pieces.m_draggablePieces.Add(draggable);
            }
            // This drawer starts with the answer's 19 pearls (ids 30 to 48). The operand pearls
            // are not in it, although the subtraction panel appends the left operand's pearls
            // afterwards.
            VirtualDrawerCustom ballsDrawer = SceneKit.Obj(panel, "BallsDrawer").AddComponent<VirtualDrawerCustom>();
            foreach (BallsScript ball in answerBalls)
            {
                // Every ball made by Balls carries a DraggablePiece, so this lookup finds one.
                ballsDrawer.m_draggablePieces.Add(ball.GetComponent<DraggablePiece>());
            }
            foreach (BallsScript ball in extraBalls)
            {
                ballsDrawer.m_draggablePieces.Add(ball.GetComponent<DraggablePiece>());
            }

            GameObject reader = SceneKit.Obj(panel, "InputReader");
            PieceDetector detector = reader.AddComponent<PieceDetector>();
            // Resources.Load returns null when no TextAsset exists at Config/DeviceConfig, and the
            // detector then gets no config.
            detector.configFile = Resources.Load<TextAsset>("Config/DeviceConfig");
            kit.m_inputReader = reader.AddComponent<InputReader>();
            SceneKit.Set(kit.m_inputReader, "m_pieceDetector", detector);
            SceneKit.Set(kit.m_inputReader, "m_virtualDrawer", pieces);
            // Off in the scene: with it on, every reading would give each zone its count of fingers as a digit (0 with none).
            SceneKit.Set(kit.m_inputReader, "m_haveToReadTouches", false);
            // The custom reader is tied to the balls drawer, so it works with pearl pieces rather
            // than digits.
            kit.m_inputReaderCustom = SceneKit.Obj(panel, "InputReaderCustom").AddComponent<InputReaderCustom>();
            SceneKit.Set(kit.m_inputReaderCustom, "m_virtualDrawer", ballsDrawer);
            return kit;
        }

        /// <summary>The object holding the activity's scripts with the home and mode buttons. It is made last, so
        /// that its Start runs after those of the parts it initialises (balls, octopus), as in the game.</summary>
        public GameObject Activity()
        {
            Transform panel = m_panel.transform;
            // Needs m_panel, so this throws if Build has not set it. Calling it twice makes a
            // second activity object with a second set of buttons.
            GameObject activity = SceneKit.Obj(panel, "Activity", typeof(UIPanel));
            ActivityManagerFramework modes = activity.AddComponent<ActivityManagerFramework>();
            // For example, the addition panel gives "ActivityAddition".
            modes.m_activityAnalyticsIdentifier = m_panel.name;
            // The home button is a child of the panel, not of the activity object. It is placed at
            // the top left.
            SimpleButton home = SceneKit.Button(panel, "HomeButton");
            home.transform.localPosition = new Vector3(-580, 340, 0);
            SceneKit.Set(modes, "m_homeButton", home);
            // names and fields are parallel arrays of equal length and are indexed together.
            string[] names = new string[] { "Free", "Challenge1", "Challenge2" };
            string[] fields = new string[] { "m_free", "m_challenge1", "m_challenge2" };
            for (int i = 0; i < names.Length; i++)
            {
                SimpleButton button = SceneKit.Button(panel, names[i] + "ModeButton");
                // The x positions are 380, 480 and 580, all at y 340, which puts them at the top
                // right.
                button.transform.localPosition = new Vector3(380 + 100 * i, 340, 0);
                // Both button images are left empty, so the button's look comes from its
                // background image.
                button.m_defaultImage = string.Empty;
                button.m_clickedImage = string.Empty;
                button.m_sound = "mode";
                // This gives "FreeModeOn", "Challenge1ModeOff" and "Challenge2ModeOff", so the
                // free mode starts shown as selected.
                button.m_background.m_image = names[i] + "Mode" + (i == 0 ? "On" : "Off");
                // For example, the free button goes to m_freeModeButton and its background to
                // m_freeModeImage.
                SceneKit.Set(modes, fields[i] + "ModeButton", button);
                SceneKit.Set(modes, fields[i] + "ModeImage", button.m_background);
            }
            // The caller adds its operation's activity manager onto this object.
            return activity;
        }

        private static UISprite Sprite(Transform parent, string name, string image)
        {
            return SceneKit.Image(parent, name, image).m_sprite;
        }

        private static void Image(GameObject go, string image, Vector3 size)
        {
            // go must already carry a UISprite, made through typeof(UISprite), or m_sprite gets
            // null. The localScale set afterwards is the image's size.
            LocalizedImage localized = go.AddComponent<LocalizedImage>();
            localized.m_sprite = go.GetComponent<UISprite>();
            localized.m_image = image;
            go.transform.localScale = size;
        }

        /// <summary>A digit of the operation that the child can drag out of its border to remove it.</summary>
        private static UILabel DigitLabel(Transform parent, string name, UISprite border)
        {
            // The label starts empty. Its DraggablePiece is added first, then the reset component,
            // whose m_sprite is the border given.
            UILabel label = SceneKit.Label(parent, name, string.Empty);
            label.gameObject.AddComponent<DraggablePiece>();
            SceneKit.Set(label.gameObject.AddComponent<CustomDraggablePieceReset>(), "m_sprite", border);
            return label;
        }

        /// <summary>An operand's balls (Left/RightOpBallsManager): their zone, the reverse animation and the pearls.</summary>
        private static UISprite OperandBalls(MonoBehaviour manager, int count, int firstId, HelpHandAnimation hand)
        {
            // The zone sits directly under the manager. The pearls sit under Reverse/Container, so
            // the ReverseBallsAnimation on Reverse applies to all of them together.
            UISprite area = Area(manager.transform);
            GameObject reverse = SceneKit.Obj(manager.transform, "Reverse");
            SceneKit.Animation(reverse, new AnimationClip("ReverseBallsAnimation", 1f, 1f, "handleEndAnimation"));
            Transform container = SceneKit.Obj(reverse.transform, "Container", new Vector3(0, -100, 0)).transform;
            SceneKit.Set(manager, "m_areaBalls", area);
            SceneKit.Set(manager, "m_reverseAnimation", reverse.AddComponent<EndReverseBallsAnimation>());
            SceneKit.Set(manager, "m_positioningContainer", container);
            SceneKit.Set(manager, "m_listBalls", Balls(container, count, firstId));
            SceneKit.Set(manager, "m_helpHand", hand);
            return area;
        }

        /// <summary>The blinking zone where balls are dragged (Challenge 2).</summary>
        private static UISprite Area(Transform manager)
        {
            // Placed at (0, -100) under its manager, the same spot as the ten bar. The
            // AlphaApplier starts disabled.
            GameObject area = SceneKit.Obj(manager, "Area", new Vector3(0, -100, 0), typeof(UISprite));
            Image(area, "ball-area", new Vector3(200, 120, 1));
            area.AddComponent<AlphaApplier>().enabled = false;
            SceneKit.Animation(area, new AnimationClip("BallAreaAnimation", 1f));
            return area.GetComponent<UISprite>();
        }

        private static AnimationDizaineScript TenBar(Transform manager)
        {
            // This uses the same local position as Area, so the bar lies over the zone.
            GameObject bar = SceneKit.Obj(manager, "TenBar", new Vector3(0, -100, 0), typeof(UISprite), typeof(BoxCollider));
            Image(bar, "dizaine_perles", new Vector3(180, 40, 1));
            return bar.AddComponent<AnimationDizaineScript>();
        }

        /// <summary>Pearls in two rows of five, ids from firstId: each with its pearl and face sprites.</summary>
        private static BallsScript[] Balls(Transform container, int count, int firstId)
        {
            List<BallsScript> balls = new List<BallsScript>();
            for (int i = 0; i < count; i++)
            {
                // x is 45 × (i / 2) with integer division, and y alternates between 22 and -22.
                // For example, i = 7 gives (135, -22). Ten pearls form two rows of five; nine
                // leave five on top and four below.
                GameObject ball = SceneKit.Obj(container, "Ball" + i, new Vector3(45 * (i / 2), i % 2 == 0 ? 22 : -22, 0));
                SceneKit.Set(ball.AddComponent<DraggablePiece>(), "pieceId", firstId + i);
                SceneKit.Image(ball.transform, "Pearl", "perle").transform.localScale = new Vector3(35, 35, 1);
                // The face sprite starts with an empty image.
                SceneKit.Image(ball.transform, "Face", string.Empty).transform.localScale = new Vector3(35, 35, 1);
                // BallsScript is added last, after the pearl's DraggablePiece and sprites exist.
                balls.Add(ball.AddComponent<BallsScript>());
            }
            return balls.ToArray();
        }

        /// <summary>The references that both operations' display, balls and activity managers hold under the same names.</summary>
        public void Wire(MonoBehaviour display, MonoBehaviour balls, MonoBehaviour activity)
        {
            // The display receives the sprites themselves, while the activity manager receives
            // their GameObjects.
            SceneKit.Set(display, "m_leftOperandBorder", m_leftBorder);
            SceneKit.Set(display, "m_operatorSprite", m_operator);
            SceneKit.Set(display, "m_rightOperandBorder", m_rightBorder);
            SceneKit.Set(display, "m_equalSprite", m_equal);
            SceneKit.Set(display, "m_answerBorder", m_answerBorder);
            SceneKit.Set(display, "m_leftOperandUnitLabel", m_leftUnitLabel);
            SceneKit.Set(display, "m_leftOperandTenLabel", m_leftTenLabel);
            SceneKit.Set(display, "m_rightOperandLabel", m_rightLabel);

            SceneKit.Set(balls, "m_leftBallsManager", m_leftBalls);
            SceneKit.Set(balls, "m_rightBallsManager", m_rightBalls);
            SceneKit.Set(balls, "m_answerBallsManager", m_answerBalls);
            SceneKit.Set(balls, "m_pieuvreManager", m_pieuvre);

            SceneKit.Set(activity, "m_inputReader", m_inputReader);
            SceneKit.Set(activity, "m_inputReaderCustom", m_inputReaderCustom);
            SceneKit.Set(activity, "m_leftOperandBorder", m_leftBorder.gameObject);
            SceneKit.Set(activity, "m_rightOperandBorder", m_rightBorder.gameObject);
            SceneKit.Set(activity, "m_answerBorder", m_answerBorder.gameObject);
            // m_plusSprite receives the operator sign whichever image it shows, including "minus".
            SceneKit.Set(activity, "m_plusSprite", m_operator.gameObject);
            SceneKit.Set(activity, "m_equalSprite", m_equal.gameObject);
            SceneKit.Set(activity, "m_rightBallAreaSprite", m_rightArea.gameObject);
            SceneKit.Set(activity, "m_mainDisplayManager", display);
            SceneKit.Set(activity, "m_ballsMainManager", balls);
            // The left draggable is the unit label's. The ten label carries no reset component.
            SceneKit.Set(activity, "m_leftDraggable", m_leftUnitLabel.GetComponent<CustomDraggablePieceReset>());
            SceneKit.Set(activity, "m_rightDraggable", m_rightLabel.GetComponent<CustomDraggablePieceReset>());
        }
    }
}
