/*
 * Builds the PlayBricksBreaker scene in code. A GameManager on the camera object gets its sounds,
 * sprites, screens and texts, and then the shop, four walls and the AdManager are added. Last come
 * the prefabs the manager instantiates during play. The prefabs nest: the row prefab carries an
 * obstacle prefab and five item prefabs, and the BallPlus item carries a pick-up ball prefab.
 * Objects the game shows later start inactive, and the constants below size the fixed arrays so
 * rows, slots and saved row data line up. Slots run from x -5.4 to 5.4, and the walls' inner faces
 * sit at ±6.4.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Games.BricksBreaker
{
    /// <summary>
    /// The PlayBricksBreaker scene as code: the GameManager on the main camera, the screens, the
    /// walls and the floor, the shop, the AdManager, and the prefabs of the ball, the rows, the
    /// bricks and the items. The play field is 12.8 wide (the camera's view at 640x1136); a row
    /// has 7 slots 1.8 apart, and rows come down 1.8 at a time to the launch line y = -7.2.
    /// </summary>
    public static class PlayBricksBreakerScene
    {
        /// <summary>
        /// This sizes both the BallColors sprites and the shop sets, and shop set i gets
        /// numberOfBallColor i.
        /// </summary>
        private const int BallColours = 4;
        private const int Slots = 7;
        /// <summary>
        /// This is the length of both InstantiatedRowPrefabs and RowData, so the two arrays always
        /// have the same length.
        /// </summary>
        private const int RingLength = 10;

        public static void Build()
        {
            GameManager manager = Scenes.Add<GameManager>("GameManager");
            // Tagging the object MainCamera and giving it a Camera makes Camera.main resolve to
            // this object.
            manager.tag = "MainCamera";
            manager.gameObject.AddComponent<Camera>();
            // InitialPosition is one 1.8 step above the first entry of yPositions. yPositions runs
            // in 1.8 steps from 5.4 down to the launch line -7.2, eight rows in all.
            manager.InitialPosition = new Vector3(0f, 7.2f, 0f);
            manager.yPositions = new[] { 5.4f, 3.6f, 1.8f, 0f, -1.8f, -3.6f, -5.4f, -7.2f };
            manager.StartColors = new[] { new Color(0.3f, 0.8f, 0.3f), new Color(0.9f, 0.8f, 0.2f), new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.5f, 0.9f, 0.9f), new Color(0.6f, 0.3f, 0.8f) };
            manager.scoreSets = new[] { 12, 30, 49, 70 };
            manager.BallColors = new Sprite[BallColours];
            for (int i = 0; i < BallColours; i++)
            {
                manager.BallColors[i] = new Sprite { name = "BallColors" + i };
            }
            manager.SoundOn = new Sprite { name = "SoundOn" };
            manager.SoundOff = new Sprite { name = "SoundOff" };

            manager.AudioEffectSource = Scenes.Add<AudioSource>("AudioEffectSource", manager);
            manager.BallHitAudioEffectSource = Scenes.Add<AudioSource>("BallHitAudioEffectSource", manager);
            manager.LaserAudioEffectSource = Scenes.Add<AudioSource>("LaserAudioEffectSource", manager);
            manager.NumberOfCoinsBallPlusAudioSource = Scenes.Add<AudioSource>("NumberOfCoinsBallPlusAudioSource", manager);
            manager.SpreadBallAudioEffectSource = Scenes.Add<AudioSource>("SpreadBallAudioEffectSource", manager);
            manager.TimerOneMoreChance = Scenes.Add<AudioSource>("TimerOneMoreChance", manager);
            manager.CoinIncreaseCounter = Scenes.Add<AudioSource>("CoinIncreaseCounter", manager);
            manager.HowToPlayScroll = Scenes.Add<ScrollRect>("HowToPlayScroll", manager);
            manager.HelpPage1 = Scenes.Add<Image>("HelpPage1", manager.HowToPlayScroll);
            manager.HelpPage2 = Scenes.Add<Image>("HelpPage2", manager.HowToPlayScroll);
            // Any change of the help scroll's value calls HelpScroll. The player's scroll command
            // raises onValueChanged, so "scroll HowToPlayScroll 1" reaches it.
            manager.HowToPlayScroll.onValueChanged.AddListener(position => manager.HelpScroll());

            manager.MainMenu = Scenes.Blank("MainMenu");
            manager.MainMenuCoinsText = Scenes.Add<Text>("MainMenuCoinsText", manager.MainMenu.transform);
            manager.SoundButton1 = Scenes.Add<Image>("SoundButton1", manager.MainMenu.transform);
            manager.MusicOffLineObj1 = Scenes.Add<Image>("MusicOffLineObj1", manager.MainMenu.transform);
            manager.GamePlayScreen = Scenes.Blank("GamePlayScreen");
            manager.currentScoreText = Scenes.Add<Text>("currentScoreText", manager.GamePlayScreen.transform);
            manager.HighScoreText = Scenes.Add<Text>("HighScoreText", manager.GamePlayScreen.transform);
            manager.GamePlayCoinsText = Scenes.Add<Text>("GamePlayCoinsText", manager.GamePlayScreen.transform);
            manager.PauseScreen = Scenes.Blank("PauseScreen");
            manager.SoundButton = Scenes.Add<Image>("SoundButton", manager.PauseScreen.transform);
            manager.MusicOffLineObj = Scenes.Add<Image>("MusicOffLineObj", manager.PauseScreen.transform);
            manager.GameOverScreen = Scenes.Blank("GameOverScreen");
            manager.GameOverScreenCoinsText = Scenes.Add<Text>("GameOverScreenCoinsText", manager.GameOverScreen.transform);
            manager.HighScoreTextInGameOver = Scenes.Add<Text>("HighScoreTextInGameOver", manager.GameOverScreen.transform);
            manager.CurrentScoreTextInGameOver = Scenes.Add<Text>("CurrentScoreTextInGameOver", manager.GameOverScreen.transform);
            manager.GetOneMoreChance = Scenes.Add<Image>("GetOneMoreChance", manager.GameOverScreen.transform).gameObject;
            manager.ContinuePlaying = Scenes.Add<Image>("ContinuePlaying", manager.GameOverScreen.transform).gameObject;
            manager.VideoCoinObject = Scenes.Blank("VideoCoinObject");
            manager.YouWon20CoinsObject = Scenes.Blank("YouWon20CoinsObject");
            manager.SplashScreenFake = Scenes.Blank("SplashScreenFake");
            manager.FirstGamePlayHelp = Scenes.Blank("FirstGamePlayHelp");
            manager.GamePlayBG = Scenes.Blank("GamePlayBG");
            manager.GamePlayEnvironment = Scenes.Blank("GamePlayEnvironment");
            manager.holder = Scenes.Blank("holder").transform;
            // Shown by the code when needed; the splash has no animation here to take it away.
            foreach (GameObject hidden in new[] { manager.GamePlayScreen, manager.GetOneMoreChance, manager.ContinuePlaying, manager.SplashScreenFake, manager.FirstGamePlayHelp })
            {
                hidden.SetActive(false);
            }

            manager.FFButton = Scenes.Blank("FFButton");
            // At y -9.5 the button lies below the Down wall, whose top face is at -7.45, so it
            // sits outside the field. The player's tap command needs a Collider2D, so this trigger
            // collider is what lets tap send OnMouseDown to this object's scripts.
            manager.FFButton.transform.position = new Vector3(5f, -9.5f, 0f);
            manager.FFButton.AddComponent<BoxCollider2D>().isTrigger = true;
            manager.FFButton.AddComponent<FastForwardTouchAction>();
            manager.FFLabel = Scenes.Add<SpriteRenderer>("FFLabel").gameObject;

            manager.Arrow = Scenes.Blank("Arrow");
            // Five blank markers and one aim ball go under the arrow, and the whole arrow starts
            // inactive.
            manager.PathInArrow = new GameObject[5];
            for (int i = 0; i < manager.PathInArrow.Length; i++)
            {
                manager.PathInArrow[i] = Scenes.Blank("PathInArrow" + i, manager.Arrow.transform);
            }
            manager.aimBalls = new[] { Scenes.Add<SpriteRenderer>("aimBalls0", manager.Arrow.transform) };
            manager.Arrow.SetActive(false);

            BuildShop(manager);
            // The side walls sit at ±6.9 and are 1 wide, so their inner faces are at ±6.4 and the
            // field between them is 12.8 wide. The top wall's lower face is at 6.4.
            Wall("LeftWall", "Boundary", new Vector3(-6.9f, 0f, 0f), new Vector2(1f, 30f));
            Wall("RightWall", "Boundary", new Vector3(6.9f, 0f, 0f), new Vector2(1f, 30f));
            Wall("TopWall", "Boundary", new Vector3(0f, 6.9f, 0f), new Vector2(14f, 1f));
            // The Down wall is tagged Down rather than Boundary and spans -8.45 to -7.45. That is
            // just below the launch line at -7.2, leaving room for the ball's 0.2 radius.
            Wall("Down", "Down", new Vector3(0f, -7.95f, 0f), new Vector2(14f, 1f));
            Scenes.Add<AdManager>("AdManager");

            manager.BallPrefab = BallPrefab();
            manager.NumberOfTextPrefab = Scenes.Prefab<TextMesh>("NumberOfTextPrefab").gameObject;
            manager.RowPrefab = RowPrefab();
            manager.InstantiatedRowPrefabs = new GameObject[RingLength];
            // Each saved row holds four int arrays with one value per slot, so a row saves 7
            // entries in each.
            manager.RowData = new Game.SavedRow[RingLength];
            for (int i = 0; i < RingLength; i++)
            {
                manager.RowData[i] = new Game.SavedRow { ObstaclesTypeOfObject = new int[Slots], ObstaclesObject = new int[Slots], IsObstacleActive = new int[Slots], ValueOfObstacle = new int[Slots] };
            }
            manager.InstantiatedBallsInDragAndRelease = new GameObject[1000];
        }

        private static void BuildShop(GameManager manager)
        {
            manager.ShopScreen = Scenes.Blank("ShopScreen");
            Transform shop = manager.ShopScreen.transform;
            manager.ShopScreenNumberOfCoinsText = Scenes.Add<Text>("ShopScreenNumberOfCoinsText", shop);
            manager.ShopScroll = Scenes.Add<ScrollRect>("ShopScroll", shop);
            manager.ShopSets = new GameObject[BallColours];
            for (int i = 0; i < BallColours; i++)
            {
                ShopSet set = Scenes.Add<ShopSet>("ShopSets" + i, shop);
                set.numberOfBallColor = i;
                // Prices rise by 100 per set, giving 0, 100, 200 and 300 coins, so set 0 is free.
                set.NumberOfCoinsRequiredToUnlock = 100 * i;
                set.BallColor = Scenes.Add<Image>("BallColor", set);
                set.Selected = Scenes.Add<Image>("Selected", set);
                // Each set starts neither selected nor locked, and the lock object with its price
                // text starts hidden.
                set.Selected.enabled = false;
                set.LockedObject = Scenes.Blank("LockedObject", set);
                set.LockedObject.SetActive(false);
                set.NumberOfCoinsRequiredToUnlockText = Scenes.Add<Text>("NumberOfCoinsRequiredToUnlockText", set.LockedObject.transform);
                manager.ShopSets[i] = set.gameObject;
            }
            manager.SelectedInShare = new GameObject[3];
            manager.BallInShare = new GameObject[3];
            // There are three share slots, each with a ball and a selection marker, and all start
            // inactive.
            for (int i = 0; i < 3; i++)
            {
                manager.BallInShare[i] = Scenes.Blank("BallInShare" + i, shop);
                manager.BallInShare[i].SetActive(false);
                manager.SelectedInShare[i] = Scenes.Blank("SelectedInShare" + i, shop);
                manager.SelectedInShare[i].SetActive(false);
            }
        }

        private static void Wall(string name, string tag, Vector3 position, Vector2 size)
        {
            // This is a plain BoxCollider2D with no trigger and no Rigidbody2D, so it acts as a
            // fixed solid the ball bounces off.
            BoxCollider2D wall = Scenes.Add<BoxCollider2D>(name);
            wall.tag = tag;
            wall.size = size;
            wall.transform.position = position;
        }

        /// <summary>A mass of 0.0001 makes AddForce(maxSpeed) a speed of about 20.7 units a second.</summary>
        private static GameObject BallPrefab()
        {
            Ball ball = Scenes.Prefab<Ball>("BallPrefab");
            ball.tag = "PlayerBall";
            ball.gameObject.AddComponent<SpriteRenderer>();
            ball.rigid = ball.gameObject.AddComponent<Rigidbody2D>();
            ball.rigid.mass = 0.0001f;
            // Zero gravity scale keeps the ball on the straight line it is launched along until it
            // hits a collider.
            ball.rigid.gravityScale = 0f;
            // Radius 0.2 gives a ball 0.4 across, well under the 1.8 slot spacing.
            ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
            ball.NumberOfNewBallsText = Scenes.Prefab<TextMesh>("NumberOfNewBallsText").gameObject;
            ball.waitTime = 0.08f;
            return ball.gameObject;
        }

        /// <summary>Inactive, as its OnEnable needs the fields set after Instantiate.</summary>
        private static GameObject RowPrefab()
        {
            Row row = Scenes.Prefab<Row>("RowPrefab");
            row.gameObject.SetActive(false);
            row.type = Row.RowType.Instantiate;
            // There is a single obstacle prefab. The row is itself a Row of type Instantiate, and
            // the obstacle is a Row of type Square.
            row.ObjectsInRow = new[] { ObstaclePrefab() };
            row.Positions = new GameObject[Slots];
            for (int i = 0; i < Slots; i++)
            {
                row.Positions[i] = Scenes.Blank("Positions" + i, row);
                // Slot i sits at x = -5.4 + 1.8i: slot 0 at -5.4, slot 3 at 0 and slot 6 at 5.4,
                // centred in the 12.8-wide field.
                row.Positions[i].transform.localPosition = new Vector3(-5.4f + 1.8f * i, 0f, 0f);
            }
            // SetItems draws three different items from indices 1 to Length - 2.
            row.Items = new[]
            {
                BallPlusPrefab(),
                BreakPrefab("HorizontalBreak", Break.BreakType.Horizontal, new Vector2(14f, 0.4f)),
                BreakPrefab("VerticalBreak", Break.BreakType.Vertical, new Vector2(0.4f, 30f)),
                ItemPrefab("SpreadBall"),
                ItemPrefab("Coin")
            };
            // With five items, the draw from 1 to Length - 2 covers indices 1 to 3:
            // HorizontalBreak, VerticalBreak and SpreadBall. BallPlus and Coin lie outside it.
            // These per-slot arrays each have Slots entries.
            row.InstantiatedObjectsInRow = new GameObject[Slots];
            row.InstantiatedItems = new GameObject[Slots];
            row.IsObstacleActive = new int[Slots];
            row.ValueOfObstacle = new int[Slots];
            row.TypeOfObjectInRow = new Row.Obstacles[Slots];
            row.usedUpnums = new int[3];
            return row.gameObject;
        }

        private static GameObject ObstaclePrefab()
        {
            // The obstacle is the same Row class with type Square, made inactive like the row
            // prefab.
            Row obstacle = Scenes.Prefab<Row>("Obstacle");
            obstacle.gameObject.SetActive(false);
            obstacle.type = Row.RowType.Square;
            obstacle.Obstacle = obstacle.gameObject.AddComponent<SpriteRenderer>();
            // A 1.7 box in slots 1.8 apart leaves a 0.1 gap between neighbouring bricks.
            obstacle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.7f, 1.7f);
            obstacle.NumberText = Scenes.Add<TextMesh>("NumberText", obstacle);
            obstacle.SpriteColor = Scenes.Add<SpriteRenderer>("SpriteColor", obstacle);
            obstacle.particle = Scenes.Add<ParticleSystem>("particle", obstacle);
            obstacle.particle.gameObject.SetActive(false);
            return obstacle.gameObject;
        }

        /// <summary>An item the ball passes through: its own collider is a trigger.</summary>
        private static GameObject ItemPrefab(string tag, string firstChild = null)
        {
            // The tag is also the prefab's name, for example "Coin".
            Break item = Scenes.Prefab<Break>(tag);
            item.tag = tag;
            if (firstChild != null)
            {
                Scenes.Add<SpriteRenderer>(firstChild, item);
            }
            item.gameObject.AddComponent<SpriteRenderer>();
            CircleCollider2D trigger = item.gameObject.AddComponent<CircleCollider2D>();
            trigger.isTrigger = true;
            // A 0.5 radius makes the trigger 1.0 across, which fits inside one 1.8 slot.
            trigger.radius = 0.5f;
            return item.gameObject;
        }

        private static GameObject BallPlusPrefab()
        {
            // BallPlus gets a Ring sprite child besides its own sprite.
            GameObject item = ItemPrefab("BallPlus", "Ring");
            Misc pickUpBall = Scenes.Prefab<Misc>("PickUpBall");
            pickUpBall.isPickupBall = true;
            pickUpBall.gameObject.AddComponent<SpriteRenderer>();
            // Mass 2 with the default gravity scale of 1, unlike the ball, which has near-zero
            // mass and no gravity.
            pickUpBall.gameObject.AddComponent<Rigidbody2D>().mass = 2f;
            item.GetComponent<Break>().PickUpBall = pickUpBall.gameObject;
            return item;
        }

        /// <summary>The laser child hits the bricks it crosses: tagged as a ball, with a body and a long solid box.</summary>
        private static GameObject BreakPrefab(string tag, Break.BreakType type, Vector2 beam)
        {
            GameObject item = ItemPrefab(tag);
            Break breakItem = item.GetComponent<Break>();
            breakItem.breaktype = type;
            breakItem.ObjectBreak = Scenes.Blank("ObjectBreak", breakItem);
            breakItem.ObjectBreak.tag = "PlayerBall";
            breakItem.ObjectBreak.SetActive(false);
            Rigidbody2D body = breakItem.ObjectBreak.AddComponent<Rigidbody2D>();
            // Kinematic with zero gravity, so neither forces nor gravity move the beam.
            body.isKinematic = true;
            body.gravityScale = 0f;
            // The horizontal beam, 14 by 0.4, spans the 12.8-wide field. The vertical beam, 0.4 by
            // 30, is as tall as the side walls.
            breakItem.ObjectBreak.AddComponent<BoxCollider2D>().size = beam;
            breakItem.ObjectBreak.AddComponent<SpriteRenderer>();
            return item;
        }
    }
}
