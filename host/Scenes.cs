/*
 * Builds the game's scenes and prefabs in code for the host. Register installs Lay as
 * SceneManager's loader and stores the UIGamePlay and promo prefabs in Resources.prefabs under the
 * paths the scripts load. Lay then creates each scene's objects by name and tag and fills the
 * script fields that scene assets would otherwise set. Game and Boss share one layout, and Boss
 * adds the boss on top of it. Hit sends the newest axe blade a trigger or collision message in
 * place of physics.
 */
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Lays out the game's scenes and prefabs in code from the game's own classes, as the engine's scene
/// and prefab assets would. Clips, textures and particles are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The host's scene command accepts only these names. LevelSelection matches no branch in Lay,
    /// so it loads as an empty scene.
    /// </summary>
    public static readonly string[] Names = { "MainMenu", "LevelSelection", "Game", "Boss" };

    public static void Register()
    {
        // This must run before any SceneManager.LoadScene, because Lay is what gives a loaded
        // scene its objects.
        SceneManager.sceneLoader = Lay;

        // UIGamePlay.Awake reads scoreText and bossSlider at once, so both must be set on the
        // prefab before a copy of it wakes.
        GameObject ui = Prefab("UIGamePlay");
        ui.tag = "ButtonCanvas";
        UIGamePlay gamePlay = ui.AddComponent<UIGamePlay>();
        gamePlay.scoreText = Child("Score", ui.transform).AddComponent<Text>();
        gamePlay.bossSlider = Child("BossSlider", ui.transform).AddComponent<Slider>();
        // The key is the Resources path without extension, because Resources.Load checks this
        // dictionary before it looks on disk.
        Resources.prefabs["Prefabs/UI/UIGamePlay"] = Engine.Asset(ui);

        foreach (string name in new[] { "UIPromo", "UIPromo_Banner" })
        {
            GameObject promo = Prefab(name);
            // Both promo prefabs get the same layout, with the picture slot on a child named Pic,
            // and differ only in name.
            promo.AddComponent<UIPromo>().m_Pic = Child("Pic", promo.transform).AddComponent<Image>();
            Resources.prefabs["Prefabs/" + name] = Engine.Asset(promo);
        }
    }

    static void Lay(string scene)
    {
        if (scene == "MainMenu")
        {
            Camera();
            new GameObject("GameInit").AddComponent<GameInit>();
            MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            menu.bestScore = Child("BestScore", menu.transform).AddComponent<Text>();
            new GameObject("PromoMgr").AddComponent<PromoMgr>();
            new GameObject("AdvertisementMgr").AddComponent<AdvertisementMgr>();
        }
        else if (scene == "Game" || scene == "Boss")
        {
            // CameraShaker's Awake sets CameraShaker.Instance, so a shake works only in Game and
            // Boss, where the camera carries one.
            Camera().AddComponent<CameraShaker>();
            new GameObject("GameInit").AddComponent<GameInit>();
            GameObject controller = new GameObject("GameController") { tag = "GameController" };
            // Index 0 is the plain axe and index 1 the fire axe. Both are prefabs taken out of the
            // scene by Axe, not live objects.
            controller.AddComponent<GameController>().m_AxeArray = new[] { Axe("Axe"), Axe("FireAxe") };

            // The collider kind decides what Hit sends. Wall, Trap and PendulumBlade are solid and
            // get OnCollisionEnter; Wood and every target piece are triggers and get
            // OnTriggerEnter.
            Part("Wall", "Wall", false, null);
            Part("Wood", "Wood", true, new GameObject("WoodBoard").transform);
            Target("Target1", "Target", false);
            // Only Target2 sets dontDestroy, so its MovementScript is the one kept after a hit.
            Target("Target2", "Target", true);
            Target("Danger", "Danger", false);
            Part("Trap", "Trap", false, null);

            PendulumRotate pendulum = new GameObject("Pendulum").AddComponent<PendulumRotate>();
            pendulum.m_BeginAngleZ = -45f;
            pendulum.m_EndAngleZ = 45f;
            pendulum.m_Speed = 60f;
            // The blade is parented to the pendulum, so it moves with whatever PendulumRotate does
            // to that transform.
            Part("PendulumBlade", "Trap", false, pendulum.transform);

            TargetEmitter emitter = new GameObject("TargetEmitter").AddComponent<TargetEmitter>();
            // Target returns the mover, so m_Target is the top of
            // EmittedTargetMover/EmittedTargetBoard/EmittedTarget, built in the scene like the
            // other targets.
            emitter.m_Target = Target("EmittedTarget", "Target", false).gameObject;
        }
        // This is not an else branch: Boss gets the whole Game layout first and then this.
        if (scene == "Boss")
        {
            GameObject boss = new GameObject("Boss") { tag = "BossParent" };
            BossScript bossScript = boss.AddComponent<BossScript>();
            // With health 30 and damage 10, three hits empty the boss. UIGamePlay sets its
            // slider's max and value from this health.
            bossScript.health = 30f;
            bossScript.damage = 10f;
            Transform body = Child("BossBody", boss.transform).transform;
            Part("BossHead", "Boss", true, body);
            Part("BossArm", "Boss", true, body);
            // Rider is a solid piece of the boss body tagged Player. A separate empty object below
            // also carries the Player tag.
            Part("Rider", "Player", false, body);
            new GameObject("Player") { tag = "Player" };
        }
    }

    /// <summary>
    /// The newest axe's blade touches the named object: a trigger or a collision, as the object's
    /// collider is set. Unity's physics would deliver this contact.
    /// </summary>
    public static void Hit(string name)
    {
        // The last blade that FindObjectsOfType returns is taken as the newest throw. Before any
        // tap, no blade exists and the command only logs.
        AxeBlade blade = Object.FindObjectsOfType<AxeBlade>().LastOrDefault();
        GameObject other = GameObject.Find(name);
        Collider collider = other == null ? null : other.GetComponent<Collider>();
        if (blade == null || collider == null)
        {
            // For example, "hit Nope" logs "no object named Nope", and "hit WoodBoard" logs
            // "WoodBoard has no collider", since only Part gives a collider.
            Debug.Log(blade == null ? "no axe in flight; tap first" : other == null ? "no object named " + name : name + " has no collider");
        }
        else if (collider.isTrigger)
        {
            // OnTriggerEnter gets the Collider itself. The else branch wraps the collider in a
            // Collision for OnCollisionEnter.
            blade.gameObject.SendMessage("OnTriggerEnter", collider);
        }
        else
        {
            blade.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = collider });
        }
    }

    static GameObject Camera()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>
    /// The axe as AxeController and AxeBlade use it: child 0 is the axe, with where effects spawn at
    /// child 0 / child 0 and the hidden fire one level deeper; child 1 is the blade.
    /// </summary>
    static GameObject Axe(string name)
    {
        GameObject holder = Prefab(name);
        GameObject model = Child("AxeModel", holder.transform);
        AxeController axe = model.AddComponent<AxeController>();
        model.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        model.AddComponent<AudioSource>();
        // The path is AxeModel/Head/EffectPoint/Fire: Head is child 0 of the model and EffectPoint
        // child 0 of Head, which gives the child indices the summary describes.
        GameObject effects = Child("EffectPoint", Child("Head", model.transform).transform);
        Child("Fire", effects.transform).SetActive(false);

        // These are placeholders only. Each sound array holds a single 0.5 s clip, and the
        // particle prefabs are empty objects, so spawning one shows nothing.
        axe.postHitTex = new Texture { name = "PostHit" };
        axe.postHitDangerTex = new Texture { name = "PostHitDanger" };
        axe.wallHitSound = new[] { Clip("WallHit") };
        axe.woodHitSound = new[] { Clip("WoodHit") };
        axe.targetHitSound = new[] { Clip("TargetHit") };
        axe.dangerHitSound = new[] { Clip("DangerHit") };
        axe.swing = Clip("Swing");
        axe.fireSwing = Clip("FireSwing");
        axe.woodParticles = Engine.Asset(new GameObject("WoodParticles"));
        axe.wallParticles = Engine.Asset(new GameObject("WallParticles"));
        axe.targetParticles = Engine.Asset(new GameObject("TargetParticles"));
        axe.bossParticle = Engine.Asset(new GameObject("BossParticles"));

        // The blade is a sibling of the model, not its child, and holds a reference back to the
        // model's AxeController.
        GameObject blade = Child("Blade", holder.transform);
        blade.AddComponent<AxeBlade>().m_AxeController = axe;
        blade.AddComponent<Rigidbody>();
        blade.AddComponent<BoxCollider>();
        return Engine.Asset(holder);
    }

    /// <summary>
    /// A piece under a board under a mover, as AxeController shatters it.
    /// </summary>
    static Transform Target(string name, string tag, bool dontDestroy)
    {
        // This builds NameMover (with the MovementScript), then NameBoard, then the tagged Name
        // piece, for example Target1Mover/Target1Board/Target1.
        MovementScript mover = new GameObject(name + "Mover").AddComponent<MovementScript>();
        mover.dontDestroy = dontDestroy;
        Part(name, tag, true, Child(name + "Board", mover.transform).transform);
        return mover.transform;
    }

    static GameObject Part(string name, string tag, bool trigger, Transform parent)
    {
        GameObject part = Child(name, parent);
        part.tag = tag;
        // Every part sits at the same world point (0, 0, 10). Hit picks contacts by name, so the
        // overlap does not matter here.
        part.transform.position = new Vector3(0f, 0f, 10f);
        part.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        part.AddComponent<MeshRenderer>();
        part.AddComponent<BoxCollider>().isTrigger = trigger;
        return part;
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the object at the root, as Wall and Trap are.
        child.transform.parent = parent;
        return child;
    }

    /// <summary>
    /// Built inactive, so that no script wakes before its fields are set; Engine.Asset takes it out of the scene.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };
}
