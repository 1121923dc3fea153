/*
 * Builds the game's scene in code. It resets the host and all static fields, creates the camera,
 * game controller, sound manager, canvas and map root, and wires their references together. The
 * map root gets the gun, an outer ring of wall colliders, inner wall markers, the bar-collider
 * tile prefabs and a level builder. Boot runs before any command is played.
 */
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using GracesGames._2DTileMapLevelEditor.Scripts.LevelBuilder;
using UnityEngine;

// The scene Unity would load: the root objects and the references set in the inspector.
public static class Scene
{
    public static void Boot()
    {
        Host.Reset();
        // Statics are cleared before the objects below are built, so nothing the new components
        // store in static fields gets wiped afterwards.
        ResetStatics();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        ShakeCamera shakeCamera = camera.AddComponent<ShakeCamera>();

        GameObject gc = new GameObject("GameController");
        GameController controller = gc.AddComponent<GameController>();
        controller.dataManager = gc.AddComponent<DataManager>();
        gc.AddComponent<LoopManager>();
        gc.AddComponent<InputManager>();
        gc.AddComponent<TimeCountDown>();
        gc.AddComponent<Purchaser>();
        gc.AddComponent<WebRequestMonitor>();
        controller._CollisionController = gc.AddComponent<CollisionControllerTest>();
        controller._CollisionController._CollisionType = CollisionControllerTest.CollisionType.OldType;
        gc.AddComponent<UnityAdsAndAdmob>();
        controller.shakeCamera = shakeCamera;

        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<SoundManager>();
        // Eleven audio sources are added to the sound manager object.
        for (int i = 0; i < 11; i++)
        {
            sound.AddComponent<AudioSource>();
        }

        new GameObject("Canvas").AddComponent<PanelManager>();

        GameObject map = new GameObject("MapRoot");
        MapRoot mapRoot = map.AddComponent<MapRoot>();
        controller.mapRoot = mapRoot;
        ShootGun shootGun = Child(map, "ShootGun").AddComponent<ShootGun>();
        // The gun sits mid-board on the floor line where the balls gather (the board's cells span x 0..5).
        shootGun.transform.localPosition = new Vector3(2.5f, 0.75f, 0);
        shootGun.BallPerfabs = Resources.Load<GameObject>("Prefab/Ball");
        // Seventeen placeholder skins, named BallSkin0 to BallSkin16.
        shootGun.spriteBallSkin = new Sprite[17];
        for (int i = 0; i < shootGun.spriteBallSkin.Length; i++)
        {
            shootGun.spriteBallSkin[i] = new Sprite { name = "BallSkin" + i };
        }
        mapRoot.WallCollider = Child(map, "WallCollider");
        // The four walls sit 100 units from the map root, one on each side.
        Wall(mapRoot.WallCollider, "WallTop", 0, 100);
        Wall(mapRoot.WallCollider, "WallLeft", -100, 0);
        Wall(mapRoot.WallCollider, "WallRight", 100, 0);
        Wall(mapRoot.WallCollider, "WallButtom", 0, -100);
        mapRoot.InWall = Child(map, "InWall");
        Child(mapRoot.InWall, "Top");
        Child(mapRoot.InWall, "Left");
        Child(mapRoot.InWall, "Right");
        // Only tile prefabs carrying a BarCollider are kept, sorted by name.
        mapRoot.barColliders = Resources.LoadAll<GameObject>("Prefab/Tiles").Where(t => t.GetComponents<BarCollider>().Length > 0).OrderBy(t => t.name).ToArray();
        mapRoot.levelBuilder = Child(map, "LevelBuilder").AddComponent<LevelBuilder>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the child's local transform as given, so it starts at the
        // parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Wall(GameObject parent, string name, float x, float y)
    {
        GameObject wall = Child(parent, name);
        wall.transform.localPosition = new Vector3(x, y, 0);
        wall.AddComponent<BoxCollider2D>();
    }

    // Every test starts from the game's first state: static fields cleared and their initializers run again
    // (a type initializer invoked through reflection runs only once, so it is called from a dynamic method).
    static void ResetStatics()
    {
        foreach (System.Type type in typeof(GameController).Assembly.GetTypes())
        {
            // Open generic types have no concrete static fields to reset.
            if (type.ContainsGenericParameters) continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants and readonly fields are left alone. Every other static goes to its
                // type's default, a new zero value for value types or null for references, before
                // the initializer runs again.
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
            }
            // Types without a static initializer keep the defaults just set.
            if (type.TypeInitializer == null) continue;
            DynamicMethod rerun = new DynamicMethod("rerun", null, System.Type.EmptyTypes, type.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((System.Action)rerun.CreateDelegate(typeof(System.Action)))();
        }
    }
}
