/*
 * Checks widgets by building them with Host.Build, stepping frames and reading transforms, colours
 * and events. Most tests use GameObjectAnimation: position, scale, alpha and font colour runs with
 * eases, offsets, speed, start delay, wrap modes, reverse play, real time versus game time, and
 * screen-edge starts. The rest cover credit line layout and bounds, the star display that reads
 * saved scores per difficulty and cross-fades its panels, and a timed message with its style.
 * Frame counts in the assertions come from the host's fixed frame step, so they change if that
 * step does.
 */
using System.Collections.Generic;
using System.Linq;
using IAP;
using ParkingGame.Scoring;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WidgetTests : HostTest
    {
        /// <summary>
        /// Compares vectors by the length of their difference, within 1E-3, and puts both values in
        /// the failure message.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1E-3f, "expected " + expected + ", was " + actual);
        }

        private static AnimationData Move(Vector3 from, Vector3 to)
        {
            // Only isUsed and the two positions are set, so the entry moves position and leaves
            // scale, alpha and colours alone.
            return new AnimationData { isUsed = true, positionFrom = from, positionTo = to };
        }

        /// <summary>An object with a GameObjectAnimation set up as a scene would hold it, playing on start.</summary>
        private static GameObjectAnimation Animated(string name, float time, params AnimationData[] data)
        {
            GameObjectAnimation animation = null;
            Host.Build(() =>
            {
                animation = new GameObject(name).AddComponent<GameObjectAnimation>();
                animation.sprites = new exSprite[0];
                animation.spriteFonts = new exSpriteFont[0];
                animation.animationTime = time;
                animation.animationData = data;
                animation.actionOnAwake = GameObjectAnimation.ActionOnAwake.Play;
            });
            return animation;
        }

        [Fact]
        public void AnimationMovesAndScalesWithItsEaseToTheEndValuesAndFinishesOnce()
        {
            AnimationData move = Move(Vector3.zero, new Vector3(10f, 0f, 0f));
            move.ease = Ease.EaseInQuad;
            AnimationData scale = new AnimationData { isUsed = true, scaleFrom = Vector3.one, scaleTo = new Vector3(2f, 2f, 2f) };
            GameObjectAnimation animation = Animated("panel", 0.5f, move, scale);
            int finished = 0;
            animation.AnimationFinished += a => finished++;

            Host.Frames(14);
            Assert.True(animation.IsPlaying);
            // 0.52 is the progress 0.26 s into the 0.5 s run. EaseInQuad squares it, so x = 10 ×
            // 0.52² ≈ 2.704, while the un-eased scale moves linearly to 1 + 0.52 = 1.52.
            Assert.Equal(10f * 0.52f * 0.52f, animation.transform.localPosition.x, 3);
            Assert.Equal(1.52f, animation.transform.localScale.x, 3);

            Host.Frames(30);
            Near(new Vector3(10f, 0f, 0f), animation.transform.localPosition);
            Near(new Vector3(2f, 2f, 2f), animation.transform.localScale);
            // After 44 frames both values sit exactly at their ends and AnimationFinished has
            // fired once, not once per frame.
            Assert.Equal(1, finished);
            Assert.False(animation.IsPlaying);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void PingPongGoesToTheEndAndComesBackWithoutFinishing()
        {
            GameObjectAnimation animation = Animated("marker", 0.5f, Move(Vector3.zero, new Vector3(10f, 0f, 0f)));
            animation.wrapMode = GameObjectAnimation.AnimationWrapMode.PingPong;
            int finished = 0;
            animation.AnimationFinished += a => finished++;

            // PingPong must reach 10 within 40 frames.
            Assert.True(Host.RunUntil(() => animation.transform.localPosition.x >= 10f, 40));
            List<float> back = new List<float>();
            for (int i = 0; i < 13; i++)
            {
                Host.Frame();
                back.Add(animation.transform.localPosition.x);
            }
            // Sorting in descending order must leave the list unchanged, so x never rises on the
            // way back. After 13 frames it lies between 4 and 6, about halfway.
            Assert.Equal(back.OrderByDescending(x => x), back);
            Assert.InRange(back[12], 4f, 6f);
            // After touching 0, x must move out again (0.1 to 2 after 5 frames), still playing,
            // and AnimationFinished must never fire.
            Assert.True(Host.RunUntil(() => animation.transform.localPosition.x <= 0f, 40));
            Host.Frames(5);
            Assert.InRange(animation.transform.localPosition.x, 0.1f, 2f);
            Assert.True(animation.IsPlaying);
            Assert.Equal(0, finished);
        }

        [Fact]
        public void AnOffsetAtDoubleSpeedGoesOnFromTheOffsetAndAReversedLoopStaysReversed()
        {
            GameObjectAnimation fast = Animated("bar", 1f, Move(Vector3.zero, new Vector3(10f, 0f, 0f)));
            fast.Speed = 2f;
            // A start offset of 0.4 on a 1 s run puts x at 0.4 × 10 = 4 after the first frame. The
            // doubled speed has not yet moved it beyond the offset.
            fast.animationStartTime = 0.4f;
            GameObjectAnimation loop = Animated("arrow", 0.5f, Move(Vector3.zero, new Vector3(10f, 0f, 0f)));
            loop.wrapMode = GameObjectAnimation.AnimationWrapMode.Loop;
            // None on awake keeps the loop still until PlayReverse starts it.
            loop.actionOnAwake = GameObjectAnimation.ActionOnAwake.None;
            Host.Frame();
            Assert.Equal(4f, fast.transform.localPosition.x, 3);

            loop.PlayReverse();
            Host.Frames(35);
            // After 35 frames, two runs' worth and more, x must lie between 5 and 9.9. That is the
            // upper half a reversed run passes through first, so each new loop starts again from
            // the end value.
            Assert.InRange(loop.transform.localPosition.x, 5f, 9.9f);
        }

        [Fact]
        public void RealTimeAnimationRunsWhileTheGameIsPausedAndGameTimeWaits()
        {
            // With the time scale at 0, only the RealTime animation can advance. The game-time one
            // must stay at zero and still report IsPlaying.
            Time.timeScale = 0f;
            GameObjectAnimation realTime = Animated("pause menu", 0.5f, Move(Vector3.zero, Vector3.up));
            realTime.timeMode = TimeMode.RealTime;
            GameObjectAnimation gameTime = Animated("sign", 0.5f, Move(Vector3.zero, Vector3.up));

            Host.Frames(30);
            Near(Vector3.up, realTime.transform.localPosition);
            Assert.False(realTime.IsPlaying);
            Near(Vector3.zero, gameTime.transform.localPosition);
            Assert.True(gameTime.IsPlaying);
        }

        [Fact]
        public void PlayReverseWaitsItsDelayAtTheEndValuesAndStopRaisesStoppedOnly()
        {
            GameObjectAnimation animation = Animated("text", 0.5f, Move(Vector3.zero, new Vector3(10f, 0f, 0f)));
            // Rewind on awake puts the object on its from value, so x is 0 after the first frame.
            animation.actionOnAwake = GameObjectAnimation.ActionOnAwake.Rewind;
            animation.startDelay = 0.1f;
            int finished = 0, stopped = 0;
            animation.AnimationFinished += a => finished++;
            animation.AnimationStopped += a => stopped++;
            Host.Frame();
            Near(Vector3.zero, animation.transform.localPosition);

            // During the 0.1 s start delay, a reversed run holds the end values: x is 10 after 4
            // frames. It returns to 0 and finishes once.
            animation.PlayReverse();
            Host.Frames(4);
            Near(new Vector3(10f, 0f, 0f), animation.transform.localPosition);
            Host.Frames(35);
            Near(Vector3.zero, animation.transform.localPosition);
            Assert.Equal(1, finished);

            // Stopping part way must freeze x between 1 and 9, raise AnimationStopped once, and
            // leave the finished count at 1.
            animation.Play();
            Host.Frames(10);
            animation.Stop();
            float stoppedAt = animation.transform.localPosition.x;
            Host.Frames(30);
            Assert.Equal(stoppedAt, animation.transform.localPosition.x);
            Assert.InRange(stoppedAt, 1f, 9f);
            Assert.Equal(1, stopped);
            Assert.Equal(1, finished);
            Assert.False(animation.IsPlaying);
        }

        [Fact]
        public void SpriteAlphaKeepsItsColourAndFontColoursReachTheirTopAndBottomValues()
        {
            GameObjectAnimation animation = null;
            Host.Build(() =>
            {
                animation = new GameObject("medal").AddComponent<GameObjectAnimation>();
                // The sprite list starts with a null entry and a red icon. After the frames run,
                // sprites[0] must be the icon at half alpha with its red kept, so the null no
                // longer stands first.
                animation.sprites = new[] { null, new GameObject("icon").AddComponent<exSprite>() };
                animation.sprites[1].color = new Color(1f, 0f, 0f, 1f);
                animation.spriteFonts = new[] { new GameObject("caption").AddComponent<exSpriteFont>() };
                // Six data entries with only the last two in use: index 4 carries the alpha and
                // index 5 the font colours, which must end at blue on top and green at the bottom.
                animation.animationData = new[] { new AnimationData(), new AnimationData(), new AnimationData(), new AnimationData(),
                    new AnimationData { isUsed = true, alphaTo = 0.5f },
                    new AnimationData { isUsed = true, colorFromType = AnimationData.ColorType.CurrentColor, fontColorToTop = Color.blue, fontColorToBot = Color.green } };
                animation.actionOnAwake = GameObjectAnimation.ActionOnAwake.Play;
            });

            Host.Frames(30);
            Assert.Equal(new Color(1f, 0f, 0f, 0.5f), animation.sprites[0].color);
            Assert.Equal(Color.blue, animation.spriteFonts[0].topColor);
            Assert.Equal(Color.green, animation.spriteFonts[0].botColor);
        }

        [Fact]
        public void PanelSlidesInFromBeyondTheLeftScreenEdgeToItsPlace()
        {
            Camera cam = null;
            GameObjectAnimation panel = null;
            Host.Build(() =>
            {
                // An orthographic camera with PlacementManager, and the panel's window 10 units in
                // front of it. That is the same depth the test later passes to
                // ViewportToWorldPoint to find the left screen edge.
                cam = new GameObject("GUI camera", typeof(Camera), typeof(PlacementManager)).GetComponent<Camera>();
                cam.orthographic = true;
                Transform window = new GameObject("window").transform;
                window.position = new Vector3(0f, 0f, 10f);
                GameObject go = new GameObject("panel", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoundsObject));
                go.transform.SetParent(window, false);
                go.transform.localPosition = new Vector3(1f, 2f, 0f);
                panel = go.AddComponent<GameObjectAnimation>();
                panel.sprites = new exSprite[0];
                panel.spriteFonts = new exSpriteFont[0];
                panel.boundsObject = go.GetComponent<BoundsObject>();
                panel.animationData = new[] { new AnimationData
                {
                    isUsed = true,
                    positionFromType = AnimationData.PositionType.ScreenEdgeOutside,
                    positionFromEdge = ScreenEdgePosition.Left,
                    edgeMarginFrom = new Vector2(0.25f, 0f),
                    positionToType = AnimationData.PositionType.CurrentPosition
                } };
                panel.actionOnAwake = GameObjectAnimation.ActionOnAwake.Play;
            });

            // On the first frame the panel's bounds must end 0.25 left of the left edge, the x
            // part of edgeMarginFrom. Its centre y stays at the panel's own 2.
            Host.Frame();
            float leftEdge = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 10f)).x;
            Bounds bounds = panel.boundsObject.Bounds;
            Assert.Equal(leftEdge - 0.25f, bounds.max.x, 3);
            Assert.Equal(2f, bounds.center.y, 3);

            // CurrentPosition as the target makes the panel end where it was placed, (1, 2, 0).
            Host.Frames(30);
            Near(new Vector3(1f, 2f, 0f), panel.transform.localPosition);
        }

        [Fact]
        public void CreditStacksItsPeopleUnderTheTitleAndBoundsTheWholeBlock()
        {
            Credit credit = null;
            exSpriteFont person = null;
            Host.Build(() =>
            {
                credit = new GameObject("credit").AddComponent<Credit>();
                credit.title = new GameObject("title").AddComponent<exSpriteFont>();
                credit.title.transform.position = new Vector3(0f, 10f, 0f);
                person = new GameObject("person").AddComponent<exSpriteFont>();
                credit.person = person;
                credit.lineSpacing = 0.2f;
            });

            // Setting Data builds one line for the title and one per person, top to bottom.
            credit.Data = new CreditData("Design", new[] { "Ann Lee", "Bo", "Christopher Long" });

            Assert.Equal(new[] { "Design", "Ann Lee", "Bo", "Christopher Long" }, credit.Lines.Select(l => l.text));
            // Lines step down by 1.2 from the title's y of 10, that is one unit plus the 0.2 line
            // spacing: 10, 8.8, 7.6, 6.4.
            Assert.Equal(new[] { 10f, 8.8f, 7.6f, 6.4f }, credit.Lines.Select(l => (float)System.Math.Round(l.transform.position.y, 3)));
            Bounds bounds = credit.Bounds;
            // The bounds reach 0.5 above the first line (10.5) and 0.5 below the last (5.9). The
            // width is 16 characters, the length of the longest line, "Christopher Long".
            Assert.Equal(10.5f, bounds.max.y, 3);
            Assert.Equal(5.9f, bounds.min.y, 3);
            Assert.Equal(16 * exSpriteFont.characterWidth, bounds.size.x, 3);

            // New data replaces the people of the old.
            credit.Data = new CreditData("Code", new[] { "Dee" });
            Host.Frame();
            Assert.Equal(3, Object.FindObjectsOfType<exSpriteFont>().Length);
        }

        [Fact]
        public void StarDisplayShowsTheSavedStarsPerDifficultyAndCrossFadesBetweenThem()
        {
            LevelScoreDataManager scores = LevelScoreDataManager.Instance;
            List<LevelScoreData> fun = scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Fun, VehicleType.Default);
            fun[0].StarCount = 3;
            fun[1].StarCount = 2;
            // Fun totals 3 + 2 = 5 stars and Kids 1. ClearScoresCache makes the store count from
            // the saved values, and a Truck count of 0 shows that scores are kept per vehicle
            // type.
            scores.SaveModeScores(fun, GameMode.Beginner, GameDifficulty.Fun, VehicleType.Default);
            List<LevelScoreData> kids = scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Kids, VehicleType.Default);
            kids[0].StarCount = 1;
            scores.SaveModeScores(kids, GameMode.Beginner, GameDifficulty.Kids, VehicleType.Default);
            scores.ClearScoresCache();
            Assert.Equal(5, StoreManager.Instance.GetCurrentStarCount(GameMode.Beginner, GameDifficulty.Fun, VehicleType.Default));
            Assert.Equal(0, StoreManager.Instance.GetCurrentStarCount(GameMode.Beginner, GameDifficulty.Fun, VehicleType.Truck));

            AnimatedStarDisplay display = null;
            Host.Build(() =>
            {
                display = new GameObject("stars").AddComponent<AnimatedStarDisplay>();
                display.gameMode = GameMode.Beginner;
                display.vehicleType = VehicleType.Default;
                StarDisplay template = new GameObject("panel").AddComponent<StarDisplay>();
                template.transform.SetParent(display.transform, false);
                template.titleLabel = new GameObject("title", typeof(exSpriteFont)).AddComponent<Label>();
                template.starCountLabel = new GameObject("count", typeof(exSpriteFont)).AddComponent<Label>();
                template.titleLabel.transform.SetParent(template.transform, false);
                template.starCountLabel.transform.SetParent(template.transform, false);
                display.starDisplay = template;
            });
            // The time scale is 0, yet the panels swap over the 290 frames, so the cross-fade does
            // not run on game time.
            Time.timeScale = 0f;
            Host.Frame();

            StarDisplay[] panels = display.GetComponentsInChildren<StarDisplay>();
            // Only difficulties with stars get a panel: Kids shows as "EASY 1/9" and Fun as "FUN
            // 5/9", sorted by text.
            Assert.Equal(new[] { "EASY 1/9", "FUN 5/9" }, panels.Select(p => p.titleLabel.Text + " " + p.starCountLabel.Text).OrderBy(t => t));
            StarDisplay funPanel = panels.Single(p => p.StarCount == 5), kidsPanel = panels.Single(p => p.StarCount == 1);
            Assert.Equal(1f, funPanel.Opacity);
            // The hidden panel's count label must have alpha 0 too, not just the panel's opacity.
            Assert.Equal(0f, kidsPanel.Opacity);
            Assert.Equal(0f, kidsPanel.starCountLabel.spriteFont.topColor.a);

            Host.Frames(290);
            Assert.Equal(0f, funPanel.Opacity);
            Assert.Equal(1f, kidsPanel.Opacity);
            Assert.Empty(Host.Exceptions);

            // A reload that finds a third difficulty with stars fills a third panel; a destroyed
            // display no longer listens.
            List<LevelScoreData> baby = scores.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            baby[0].StarCount = 2;
            scores.SaveModeScores(baby, GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            scores.ClearScoresCache();
            Assert.Contains(display.GetComponentsInChildren<StarDisplay>(true), p => p.titleLabel.Text == "INVINCIBLE" && p.StarCount == 2);
            Object.Destroy(display.gameObject);
            Host.Frame();
            Assert.Null(scores.ScoreReloadHandler);
        }

        [Fact]
        public void MessageFadesInWithItsStyleStaysItsTimeAndHides()
        {
            MessageDisplayManager manager = null;
            exSpriteFont font = null;
            Host.Build(() =>
            {
                manager = new GameObject("messages").AddComponent<MessageDisplayManager>();
                font = new GameObject("message").AddComponent<exSpriteFont>();
                font.transform.SetParent(manager.transform, false);
                manager.messageFont = font;
                manager.warningIcon = new GameObject("icon").AddComponent<exSprite>();
                manager.warningIcon.transform.SetParent(manager.transform, false);
            });
            // The message font starts inactive, before any message is shown.
            Assert.False(font.gameObject.activeSelf);

            // By the test's expectations, two frames in the text is set, part way faded in, and
            // the warning icon is shown. By 22 frames the text has the Warning style's full
            // colour, and by 142 both font and icon are hidden.
            MessageDisplayManager.Instance.DisplayMessage(MiscTexts.levelEndZoneWarning, MessageStyle.Warning, 0.25f, 2f);
            Host.Frames(2);
            Assert.Equal(MiscTexts.levelEndZoneWarning, font.text);
            Assert.InRange(font.topColor.a, 0.01f, 0.99f);
            Assert.True(manager.warningIcon.gameObject.activeSelf);
            Host.Frames(20);
            Assert.Equal(MessageStyle.Warning.color, font.topColor);

            Host.Frames(120);
            Assert.False(font.gameObject.activeSelf);
            Assert.False(manager.warningIcon.gameObject.activeSelf);
        }
    }
}
