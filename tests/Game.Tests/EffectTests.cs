/*
 * Tests pooled particle effects, renderer tinting, the vignette fade, follow-and-destroy helpers
 * and TriggerBox background loading, each in a bare scene built by the test. The constructor
 * resets the player loop and unloads the scene before every test, so no object or pooled effect
 * carries over. Time only advances through PlayerLoop.Run and PlayerLoop.Frame, so every timing
 * check is exact to the simulated seconds passed. All cameras share one static profile, which lets
 * every vignette test read the same Vig setting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The effects and scene helpers, each in a plain scene built here and run on the player loop.
    /// </summary>
    public class EffectTests
    {
        /// <summary>
        /// Resources path prefix for the scene's background prefabs; LoadBg appends a name such as
        /// "bg_01".
        /// </summary>
        private const string Bg = "Prefabs/Scenes/Scene03/bg/";

        /// <summary>
        /// VignetteEffect keeps the first vignette it finds, so every camera here shares one profile.
        /// </summary>
        private static readonly PostProcessProfile Profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        /// <summary>
        /// The vignette setting on the shared profile; tests read its intensity.value after each
        /// request.
        /// </summary>
        private static readonly Vignette Vig = Profile.AddSettings<Vignette>();

        /// <summary>
        /// xUnit makes a new instance for each test, so this setup runs before every test.
        /// </summary>
        public EffectTests()
        {
            PlayerLoop.Reset();
            // Ending the scene empties EffectPool of the instances Reset destroyed.
            SceneManager.UnloadScene();
        }

        /// <summary>
        /// The MainCamera tag lets code that looks up the main camera find this one, and its volume
        /// uses the shared Profile.
        /// </summary>
        private static void NewCamera()
        {
            GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.AddComponent<PostProcessVolume>().profile = Profile;
        }

        /// <summary>
        /// Unity's Vector3 == compares within a small tolerance, so float rounding in positions
        /// still passes.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, "expected " + expected + ", got " + actual);

        /// <summary>
        /// Passes when the four channel differences add up to less than 1e-4. For example, 0.2f × 2
        /// compared with 0.4f passes.
        /// </summary>
        private static void Near(Color expected, Color actual)
        {
            Assert.True(System.Math.Abs(expected.r - actual.r) + System.Math.Abs(expected.g - actual.g) + System.Math.Abs(expected.b - actual.b)
                + System.Math.Abs(expected.a - actual.a) < 1e-4, "expected " + expected + ", got " + actual);
        }

        private static Transform LoadBg(Transform bgs, string name)
        {
            GameObject bg = ResourceLoader.Instance.GetClonePrefab(Bg + name);
            // With worldPositionStays false, the prefab keeps its own local position under bgs.
            bg.transform.SetParent(bgs, false);
            return bg.transform;
        }

        /// <summary>
        /// Expects only the Destruction_Enemy instance under parent. The kill callback runs at
        /// once; the complete callback runs only once the particles stop, between 0.9 and 1.1
        /// seconds.
        /// </summary>
        [Fact]
        public void PlayEffectCallsKillThenCompleteWhenParticlesStopAndReusesTheInstance()
        {
            Transform parent = new GameObject("ship").transform;
            List<string> calls = new List<string>();

            EffectSpawner.PlayEffect(VFXType.Thunder_Found, Vector3.zero, parent);
            EffectSpawner.PlayEffect(VFXType.Destruction_Enemy, new Vector3(3, 4), parent, () => calls.Add("kill"), () => calls.Add("done"));

            Assert.Equal(1, parent.childCount);
            Transform first = parent.GetChild(0);
            Assert.Equal("Destruction_Enemy(Clone)", first.name);
            Near(new Vector3(3, 4), first.position);
            Assert.Equal(new[] { "kill" }, calls);
            // At 0.9 s the particles still play and "done" has not run; 0.2 s later it has.
            PlayerLoop.Run(0.9f);
            Assert.True(first.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(new[] { "kill" }, calls);
            PlayerLoop.Run(0.2f);
            Assert.Equal(new[] { "kill", "done" }, calls);

            // The finished instance was back in the pool, so this play reuses it. There is still
            // one child, moved to (-1, 0) and playing again.
            EffectSpawner.PlayEffect(VFXType.Destruction_Enemy, new Vector3(-1, 0), parent);

            Assert.Equal(1, parent.childCount);
            Near(new Vector3(-1, 0), first.position);
            Assert.True(first.GetComponent<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void SceneUnloadEmptiesThePool()
        {
            Transform parent = new GameObject("ship").transform;
            EffectSpawner.PlayEffect(VFXType.Destruction_Player, Vector3.zero, parent);
            // 1.1 s is enough for the effect to finish and return to the pool before the unload.
            PlayerLoop.Run(1.1f);

            SceneManager.UnloadScene();
            EffectSpawner.PlayEffect(VFXType.Destruction_Player, Vector3.zero, parent);

            // The unload emptied the pool, so the second play makes a new instance and parent has
            // two children.
            Assert.Equal(2, parent.childCount);
        }

        [Fact]
        public void ReturnOfATypeNeverTakenThrows()
        {
            // Sets the private static vfxCache to an empty dictionary through reflection, so
            // Kill_SkullM has no queue.
            typeof(EffectPool).GetField("vfxCache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Dictionary<VFXType, Queue<GameObject>>());

            Assert.Throws<KeyNotFoundException>(() => EffectPool.Return(VFXType.Kill_SkullM, new GameObject("stray")));
        }

        /// <summary>
        /// Intensity 2 sets the mesh's _ColorIntensity to 2 and doubles each color channel: (0.2,
        /// 0.4, 0.1, 1) becomes (0.4, 0.8, 0.2, 1), and (0.1, 0.1, 0.1, 0.5) becomes (0.2, 0.2,
        /// 0.2, 1).
        /// </summary>
        [Fact]
        public void TintRenderersBrightensAndRestoresTheNextFrameThenCompletes()
        {
            MeshRenderer mesh = new GameObject("mesh").AddComponent<MeshRenderer>();
            mesh.material.SetFloat("_ColorIntensity", 1);
            SkinnedMeshRenderer skin = new GameObject("skin").AddComponent<SkinnedMeshRenderer>();
            skin.material.color = new Color(0.2f, 0.4f, 0.1f, 1);
            SpriteRenderer sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
            sprite.material.color = new Color(0.1f, 0.1f, 0.1f, 0.5f);
            bool done = false;

            VignetteEffect.TintRenderers(new Renderer[] { mesh, skin, sprite }, 2, () => done = true);

            Assert.Equal(2, mesh.material.GetFloat("_ColorIntensity"));
            Near(new Color(0.4f, 0.8f, 0.2f, 1), skin.material.color);
            Near(new Color(0.2f, 0.2f, 0.2f, 1), sprite.material.color);
            Assert.False(done);
            // One frame later the values are restored and the callback has run. The sprite comes
            // back as (0.1, 0.1, 0.1, 1), with alpha 1.
            PlayerLoop.Frame();
            Assert.Equal(1, mesh.material.GetFloat("_ColorIntensity"));
            Near(new Color(0.2f, 0.4f, 0.1f, 1), skin.material.color);
            Near(new Color(0.1f, 0.1f, 0.1f, 1), sprite.material.color);
            Assert.True(done);
        }

        [Fact]
        public void TintRestoresTheOthersAndCompletesWhenOneRendererIsGone()
        {
            SpriteRenderer gone = new GameObject("gone").AddComponent<SpriteRenderer>();
            SkinnedMeshRenderer skin = new GameObject("skin").AddComponent<SkinnedMeshRenderer>();
            skin.material.color = new Color(0.2f, 0.4f, 0.1f, 1);
            bool done = false;
            // Tints on the second frame and then destroys one renderer's object in the same frame.
            // The restore on the next frame must still handle the remaining renderer and call
            // back.
            IEnumerator TintThenDestroy()
            {
                yield return null;
                VignetteEffect.TintRenderers(new Renderer[] { gone, skin }, 2, () => done = true);
                Object.Destroy(gone.gameObject);
            }
            MonoLizer.Instance.StartRoutine(TintThenDestroy());

            PlayerLoop.Frame();
            // A destroyed UnityEngine.Object compares as false, so this confirms the destroy has
            // taken effect.
            Assert.False(gone);
            PlayerLoop.Frame();

            Near(new Color(0.2f, 0.4f, 0.1f, 1), skin.material.color);
            Assert.True(done);
        }

        /// <summary>
        /// Each light value maps to a set starting intensity: 0.5 gives 0.35 and 0.2 gives 0.48.
        /// The value is still there at 0.45 s, partway down at 0.7 s, and 0 at 1.3 s.
        /// </summary>
        [Theory]
        [InlineData(0.5f, 0.35f)]
        [InlineData(0.2f, 0.48f)]
        public void VignetteHoldsHalfASecondThenFadesToZero(float light, float expected)
        {
            NewCamera();

            VignetteEffect.SetVignetteIntensity(light);

            // The last argument compares to 4 decimal places.
            Assert.Equal(expected, Vig.intensity.value, 4);
            PlayerLoop.Run(0.45f);
            Assert.Equal(expected, Vig.intensity.value, 4);
            PlayerLoop.Run(0.25f);
            Assert.InRange(Vig.intensity.value, 0.1f, expected - 0.1f);
            PlayerLoop.Run(0.6f);
            Assert.Equal(0, Vig.intensity.value);
        }

        [Fact]
        public void VignetteRequestWhileFadingRestartsTheHold()
        {
            NewCamera();
            VignetteEffect.SetVignetteIntensity(0.2f);
            PlayerLoop.Run(0.7f);
            // After 0.7 s the first request is already fading.
            Assert.True(Vig.intensity.value < 0.4f);

            // A repeat request during the fade sets the value back and starts a new half-second
            // hold. After 0.5 s it still reads 0.48, and 1.1 s later it is 0.
            VignetteEffect.SetVignetteIntensity(0.2f);

            PlayerLoop.Run(0.5f);
            Assert.Equal(0.48f, Vig.intensity.value, 4);
            PlayerLoop.Run(1.1f);
            Assert.Equal(0, Vig.intensity.value);
        }

        /// <summary>
        /// At (8, 4) the ball is inside the test camera's view and survives 0.5 s. Moved to (0,
        /// 5.5), it is outside and is gone within 0.1 s.
        /// </summary>
        [Fact]
        public void DestroyOnInvisibleDestroysOnceOutsideTheView()
        {
            NewCamera();
            GameObject ball = new GameObject("ball");
            ball.AddComponent<DestroyOnInvisible>();
            ball.transform.position = new Vector3(8, 4);

            PlayerLoop.Run(0.5f);
            Assert.True(ball);
            ball.transform.position = new Vector3(0, 5.5f);
            PlayerLoop.Run(0.1f);

            Assert.False(ball);
        }

        /// <summary>
        /// keeper keeps its starting offset (3, 4) from the target, so the target moving to (3, -1)
        /// puts it at (6, 3). glued copies the target's position.
        /// </summary>
        [Fact]
        public void MoveWithTargetFollowsThenGoesWithTheTarget()
        {
            Transform target = new GameObject("target").transform;
            target.position = new Vector3(1, 2);
            MoveWithTarget keeper = new GameObject("keeper").AddComponent<MoveWithTarget>();
            keeper.target = target;
            keeper.transform.position = new Vector3(4, 6);
            MoveWithTarget glued = new GameObject("glued").AddComponent<MoveWithTarget>();
            glued.target = target;
            glued.isSamePosWithTarget = true;

            // The first frame, before the target moves, is when keeper records its offset.
            PlayerLoop.Frame();
            target.position = new Vector3(3, -1);
            PlayerLoop.Frame();

            Near(new Vector3(3, -1), glued.transform.position);
            Near(new Vector3(6, 3), keeper.transform.position);
            Object.Destroy(target.gameObject);
            // Two frames pass: one for the target's destroy to take effect and one for the
            // followers to react and be destroyed.
            PlayerLoop.Frame();
            PlayerLoop.Frame();
            Assert.False(keeper.gameObject);
            Assert.False(glued.gameObject);
        }

        [Fact]
        public void DestroyWithTargetGoesWithItsTarget()
        {
            GameObject target = new GameObject("target");
            DestroyWithTarget tail = new GameObject("tail").AddComponent<DestroyWithTarget>();
            tail.target = target.transform;

            PlayerLoop.Frame();
            Assert.True(tail.gameObject);
            Object.Destroy(target);
            // Two frames again: the target's destroy lands first, then the tail notices and is
            // destroyed.
            PlayerLoop.Frame();
            PlayerLoop.Frame();

            Assert.False(tail.gameObject);
        }

        /// <summary>
        /// Entering bg_01's box shows appearings, hides wall, destroys rock (isDetroy is set) and
        /// loads bg_02. Entering bg_02's box loads bg_03 and, after exactly 3 s, destroys bg_01.
        /// </summary>
        [Fact]
        public void TriggerBoxLoadsTheNextBackgroundAndDropsTheOneBeforeThePreviousAfterThreeSeconds()
        {
            Transform bgs = new GameObject("bgs").transform;
            Transform first = LoadBg(bgs, "bg_01");
            TriggerBox box = first.Find("box").GetComponent<TriggerBox>();
            GameObject door = new GameObject("door");
            door.SetActive(false);
            GameObject wall = new GameObject("wall");
            GameObject rock = new GameObject("rock");
            box.appearings = new[] { door };
            box.hidings = new[] { new HiddingGO { go = wall }, new HiddingGO { go = rock, isDetroy = true } };
            int triggered = 0;
            box.OnBoxTrig.AddListener(() => triggered++);
            // Lets the new components start before the trigger is sent.
            PlayerLoop.Frame();

            // SendMessage calls OnTriggerEnter directly with a collider, standing in for a physics
            // contact.
            box.gameObject.SendMessage("OnTriggerEnter", new GameObject("player").AddComponent<BoxCollider>());
            PlayerLoop.Frame();

            Transform second = bgs.GetChild(1);
            Assert.Equal("bg_02(Clone)", second.name);
            Assert.True(door.activeSelf);
            Assert.True(wall);
            Assert.False(wall.activeSelf);
            Assert.False(rock);
            Assert.Equal(1, triggered);

            second.Find("box").gameObject.SendMessage("OnTriggerEnter", new GameObject("player").AddComponent<BoxCollider>());
            // At 2.8 s bg_01 still exists; after 3.0 s it is gone, leaving bg_02 and bg_03 as the
            // only children.
            PlayerLoop.Run(2.8f);
            Assert.True(first);
            PlayerLoop.Run(0.2f);
            Assert.False(first);
            Assert.Equal("bg_02(Clone)", bgs.GetChild(0).name);
            Assert.Equal("bg_03(Clone)", bgs.GetChild(1).name);
        }

        [Fact]
        public void TriggerBoxBackgroundNumberBelowTwoDestroysNothing()
        {
            Transform bgs = new GameObject("bgs").transform;
            TriggerBox box = LoadBg(bgs, "bg_01").Find("box").GetComponent<TriggerBox>();
            // The path's number is 1. The box still loads one background, but after 3.1 s nothing
            // has been destroyed, leaving two children.
            box.path = "bg_01";
            int triggered = 0;
            box.OnBoxTrig.AddListener(() => triggered++);
            PlayerLoop.Frame();

            box.gameObject.SendMessage("OnTriggerEnter", new GameObject("player").AddComponent<BoxCollider>());
            PlayerLoop.Run(3.1f);

            Assert.Equal(2, bgs.childCount);
            Assert.Equal(1, triggered);
        }
    }
}
