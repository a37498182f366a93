// The scenes and prefabs that Unity would deserialize, built in code: each scene's objects with their scripts,
// inspector references wired to blank placeholders, item templates, and the inspector data loaded from Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene's objects and each level prefab in code. Game-script fields left empty are
/// then filled through reflection, with blank engine objects sized from these tables.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The assembly that holds the game scripts. Wire, WireAll and Script compare types against it
    /// to tell game code from engine types such as Image, Camera or Transform.
    /// </summary>
    static readonly Assembly game = typeof(FrameworkInit).Assembly;

    /// Sizes of the inspector arrays, by field name: the highest index the code uses + 1.
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        ["i_stars"] = 5, ["spx_dongkou_list"] = 3, ["i_addProp"] = 3, ["t_propNum"] = 3,
        ["pointList"] = 5, ["view_list"] = 5, ["starList"] = 3, ["starsList"] = 3, ["i_starList"] = 5,
        ["obj_select"] = 3, ["b_upgrade"] = 3, ["i_max"] = 3, ["t_lv"] = 3, ["t_infor"] = 3, ["t_price"] = 3,
        ["eff_upgradeList"] = 3, ["spx_propIconList"] = 6,
    };

    /// Fields whose object the code reaches through its parent: each gets a parent of its own ("<field> box").
    static readonly HashSet<string> boxed = new HashSet<string> { "t_boxFreeCdTime", "i_stars", "b_doubleAds", "t_goldNum", "t_rewardValue" };

    /// Level prefab road: the points the curve passes through, an S about 25 units long from (-9, 9) to the hole at (0, 2).
    public static readonly Vector2[] curve = { new Vector2(-9, 9), new Vector2(-4, 10.5f), new Vector2(2, 9), new Vector2(1, 6), new Vector2(-3, 4.5f), new Vector2(-2.5f, 2.5f), new Vector2(0, 2) };

    /// EngineHost.sceneBuilder: creates the root objects of scene `name`.
    public static void Build(string name)
    {
        // Collects every object made by Root. The loop at the end of Build wires each one only
        // after the whole scene exists. Objects made by Child are reached through their root.
        List<GameObject> roots = new List<GameObject>();
        // Makes a top-level object with no parent and no RectTransform, then adds the listed
        // components in order. Child, by contrast, gives its object a RectTransform and a parent.
        GameObject Root(string n, params Type[] comps)
        {
            GameObject go = new GameObject(n);
            foreach (Type t in comps)
            {
                go.AddComponent(t);
            }
            roots.Add(go);
            return go;
        }
        // Each case builds one scene. A name with no case falls to the default, which creates one
        // bare object of that name.
        switch (name)
        {
            case "Boot":
                GameObject fi = Root("FrameworkInit", typeof(FrameworkInit));
                fi.GetComponent<FrameworkInit>().isShowGuide = true;
                // Each manager becomes a child of FrameworkInit named after its type. That is why
                // GetComponentInChildren on fi can find MarketControl and SdkControl on the next
                // line.
                foreach (Type t in new[] { typeof(TRPlatform), typeof(TipsControl), typeof(MusicControl), typeof(MarketControl), typeof(SdkControl),
                    typeof(GuideManange), typeof(GooglePlaySaveControl), typeof(GamePushNotification), typeof(PigMananger) })
                {
                    Child(fi.transform, t.Name, t);
                }
                // GetComponentInChildren(true) also searches inactive children. Shop needs both
                // objects to exist before it is called.
                Shop(fi.GetComponentInChildren<MarketControl>(true), fi.GetComponentInChildren<SdkControl>(true));
                break;
            case "LoadingHUD":
                Root("LoadingHUDControl", typeof(LoadingHUDControl));
                break;
            case "Lobby":
                Root("MenuControl", typeof(MenuControl));
                break;
            case "Level":
                LevelControl lc = Root("LevelControl", typeof(LevelControl)).GetComponent<LevelControl>();
                lc.leftPoint = Point(lc.transform, "leftPoint", -640, 400); // 漂浮按钮从屏幕左边飞到右边
                lc.rightPoint = Point(lc.transform, "rightPoint", 640, 400);
                break;
            case "LevelSelect":
                GameObject ls = Root("LevelSelectControl", typeof(LevelSelectControl));
                // Set writes the field by name through reflection, so it can reach fields that
                // have no public setter from here. The points sit 1080 units left and right of the
                // control.
                Set(ls.GetComponent<LevelSelectControl>(), "point_left", Point(ls.transform, "point_left", -1080, 0)); // 关卡页左右的停放点
                Set(ls.GetComponent<LevelSelectControl>(), "point_right", Point(ls.transform, "point_right", 1080, 0));
                // The level item is an inactive template. Wire skips it because the field is no
                // longer empty when WireAll runs.
                Set(ls.GetComponent<LevelSelectControl>(), "levelItem", Template(ls.transform, "levelItem", typeof(Button), typeof(LevelSelectItemControl)));
                Child(ls.transform, "drag", typeof(LevelSelectDragControl));
                break;
            case "LevelInfor":
                LevelInforControl li = Root("LevelInforControl", typeof(LevelInforControl)).GetComponent<LevelInforControl>();
                li.t_levelInfor = Child(li.transform, "t_levelInfor", typeof(MyText)).GetComponent<MyText>();
                li.t_levelInfor.key = "level";
                for (int i = 0; i < 3; i++)
                {
                    Child(li.transform, "SelectProp" + i, typeof(SelectPropControl)).GetComponent<SelectPropControl>().propID = i;
                }
                break;
            case "Game":
            case "Level 0":
                // The camera root must be named "Main Camera" and carry BonuseCenter.
                // ControlOfPl.Awake finds it by that name and registers itself as currentCop.
                Root("Main Camera", typeof(Camera), typeof(BonuseCenter));
                // The finish base sits on the last curve point, (0, 2), where the road prefab's
                // chain enters the hole.
                Root("Finish Base", typeof(SpriteRenderer)).transform.position = curve[curve.Length - 1];
                // ControlOfPl.Start finds this object by the name "Player_base". Taps within
                // swapRadius of its position (0, -4) swap the shooter's balls instead of shooting.
                GameObject pb = Root("Player_base");
                pb.transform.position = new Vector3(0, -4, 0);
                for (int i = 0; i < 3; i++)
                {
                    Child(pb.transform, "Turret " + i);
                }
                Root("Sound Center", typeof(SoundCenter));
                Root("SC 4", typeof(AudioSource));
                Root("SC 8", typeof(AudioSource));
                Root("SC 9", typeof(AudioSource));
                Root("GameLevelControl", typeof(GameLevelControl));
                GameHUDControl hud = Root("GameHUDControl", typeof(GameHUDControl)).GetComponent<GameHUDControl>();
                hud.graphicRaycaster = hud.gameObject.AddComponent<GraphicRaycaster>(); // the HUD's canvas: its buttons sit below it
                hud.i_key = Child(hud.transform, "i_key");
                Child(hud.i_key.transform, "t_keyNum", typeof(Text));
                // Only the tutorial scene gets the guide objects. The plain "Game" case shares
                // everything above them.
                if (name == "Level 0")
                {
                    // the tutorial: finger on the chain's head (guide_1), the shooter (guide_3) and the prop buttons
                    GuideControl g = Root("GuideControl", typeof(GuideControl)).GetComponent<GuideControl>();
                    // roots[0] is the camera, because it is the first Root call in this case.
                    g.mainCamera = roots[0].GetComponent<Camera>();
                    g.guide_1 = Root("guide_1").transform;
                    // The guide finger starts on the curve's second point, (-4, 10.5).
                    g.guide_1.position = curve[1];
                    g.guide_3 = pb.transform;
                    hud.view_skills = Child(hud.transform, "view_skills");
                    g.guide_prop = hud.view_skills.transform;
                    for (int i = 1; i <= 3; i++)
                    {
                        GameObject p = Child(g.guide_prop, "prop" + i + "_position");
                        // Spreads the three prop markers along x = 2i - 4, giving -2, 0 and 2, all
                        // at y = -7 under view_skills.
                        p.transform.localPosition = new Vector3(2 * i - 4, -7, 0);
                        // The field names are built from i, so they are written through Set rather
                        // than directly.
                        Set(g, "prop" + i + "_position", p.transform);
                    }
                }
                break;
            case "Endless":
                EndlessControl ec = Root("EndlessControl", typeof(EndlessControl)).GetComponent<EndlessControl>();
                ec.obj_endlessItem = Template(ec.transform, "endlessItem", typeof(Button), typeof(EndlessItemControl));
                // Resizes miniMapList blanks to the number of endless maps. This must happen
                // before the WireAll loop at the end of Build, which reads sizes.
                sizes["miniMapList"] = GameData.instance.levelEndlessData.Count;
                ec.view_unlock = Child(ec.transform, "view_unlock"); // 开始按钮只在已解锁的地图上
                // The play button lives under view_unlock, and its click calls click_play
                // directly.
                Child(ec.view_unlock.transform, "b_play", typeof(Button)).GetComponent<Button>().onClick.AddListener(ec.click_play);
                break;
            case "YangCheng":
                YangChengControl yc = Root("YangChengControl", typeof(YangChengControl)).GetComponent<YangChengControl>();
                // A non-empty array, so Wire leaves it as it is. Each entry is an inactive
                // template named "i_max 0" to "i_max 2".
                yc.i_max = Enumerable.Range(0, 3).Select(i => Template(yc.transform, "i_max " + i)).ToArray(); // 满级标志: 未满级时隐藏
                break;
            case "Setting":
                Root("SettingControl", typeof(SettingControl));
                break;
            default: // "Sign", "Awheel": their scripts are not in the sources
                Root(name);
                break;
        }
        // Existing searches only below c.transform.root. A script on one root therefore never
        // receives a script that sits on another root. Such fields stay null, because Blank
        // returns null for game scripts.
        foreach (GameObject r in roots)
        {
            WireAll(r);
        }
    }

    /// EngineHost.prefabProvider: one placeholder layout for every level prefab (normal, endless and the tutorial's "Level 0").
    public static GameObject Prefab(string path)
    {
        // Any path outside Prefabs/game/ yields null, so the provider only answers level prefabs.
        if (!path.StartsWith("Prefabs/game/"))
        {
            return null;
        }
        // The root takes the path's last segment as its name, for example "Prefabs/game/Level 3"
        // gives "Level 3".
        GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        // ControlOfPl sits on the root. Its Awake collects the ControlOfLine below it with
        // GetComponentsInChildren.
        root.AddComponent<ControlOfPl>();
        GameObject road = new GameObject("Road");
        road.transform.SetParent(root.transform, false);
        // Clone gives each prefab its own copy of the points, so later edits to one prefab's curve
        // leave the shared curve array untouched.
        road.AddComponent<CurveCreator>().points = (Vector2[])curve.Clone();
        road.AddComponent<RoadCreator>();
        road.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "road" };
        road.AddComponent<SortingGroup>().sortingOrder = 1;
        // ControlOfLine reads CurveCreator from this same object in its Start, so both must live
        // on the Road.
        road.AddComponent<ControlOfLine>();
        GameObject shadow = new GameObject("Road Shadow");
        shadow.transform.SetParent(road.transform, false);
        shadow.AddComponent<RoadShadowCreator>();
        shadow.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "road shadow" };
        // The boss field is a game script with no ControlOfBoss in this hierarchy. Blank returns
        // null for it, so boss stays null.
        WireAll(root);
        return root;
    }

    /// The shop (MarketControl) with its pack, prop and skin items, and the SDK's product list, from Resources.
    static void Shop(MarketControl m, SdkControl sdk)
    {
        // p_shop holds the three pages, so the toggles and pages all share one parent.
        m.p_shop = Child(m.transform, "p_shop");
        m.p_purchase = Child(m.p_shop.transform, "p_purchase");
        m.p_prop = Child(m.p_shop.transform, "p_prop");
        m.p_skin = Child(m.p_shop.transform, "p_skin");
        ToggleGroup tabs = m.p_shop.AddComponent<ToggleGroup>(); // 商城页签: 一组, 总有一个开着
        foreach (string n in new[] { "toggle_purchase", "toggle_prop", "toggle_skin" })
        {
            // Each toggle joins the shared group and is stored in the MarketControl field of the
            // same name.
            Toggle t = Child(m.p_shop.transform, n, typeof(Toggle)).GetComponent<Toggle>();
            t.group = tabs;
            Set(m, n, t);
        }
        string dir = Path.Combine(Resources.root, "IAP");
        // Every JSON file name in Resources/IAP is loaded as an IAPSettings. Sorting by name gives
        // a fixed order whatever order the directory listing returns.
        List<IAPSettings> all = Directory.GetFiles(dir, "*.json").Select(f => Path.GetFileNameWithoutExtension(f)).OrderBy(k => k)
            .Select(k => (IAPSettings)Resources.Load("IAP/" + k, typeof(IAPSettings))).ToList();
        foreach (IAPSettings d in all)
        {
            // A prop product gets two shop items: one single purchase and one marked isBuyPropx3.
            if (d.iapType == IapType.prop)
            {
                Child(m.p_prop.transform, d.name, typeof(PurchaseControl)).GetComponent<PurchaseControl>().iapData = d;
                PurchaseControl x3 = Child(m.p_prop.transform, d.name + " x3", typeof(PurchaseControl)).GetComponent<PurchaseControl>();
                x3.iapData = d;
                x3.isBuyPropx3 = true;
            }
            else if (!d.name.StartsWith("iap_pig"))
            {
                // Products whose names start with "iap_pig" get no shop item. They stay in all, so
                // they still reach sdk.skuList below.
                Child(m.p_purchase.transform, d.name, typeof(PurchaseControl)).GetComponent<PurchaseControl>().iapData = d;
            }
        }
        // Slot i holds the product named "iap_prop_i" for i from 0 to 5. First throws
        // InvalidOperationException if any of the six is missing.
        m.iapProp = Enumerable.Range(0, 6).Select(i => all.First(d => d.name == "iap_prop_" + i)).ToArray();
        // The SDK receives every product that is not a prop, including the pig products.
        sdk.skuList = all.Where(d => d.iapType != IapType.prop).ToArray();
        // Three skins of each kind, with keys paitai_0 to paitai_2 and dongkou_0 to dongkou_2.
        // Each one's data loads from Skin/<key>.
        m.skinList_p = Enumerable.Range(0, 3).Select(i => Skin(m.p_skin.transform, "paitai_" + i)).ToArray();
        m.skinList_d = Enumerable.Range(0, 3).Select(i => Skin(m.p_skin.transform, "dongkou_" + i)).ToArray();
    }

    static ShopSkinControl Skin(Transform parent, string key)
    {
        ShopSkinControl s = Child(parent, key, typeof(ShopSkinControl)).GetComponent<ShopSkinControl>();
        s.sd = (SkinData)Resources.Load("Skin/" + key, typeof(SkinData));
        return s;
    }

    static GameObject Child(Transform parent, string name, params Type[] comps)
    {
        // Adds the RectTransform before parenting. SetParent with worldPositionStays false keeps
        // local coordinates, so positions set later are relative to the parent.
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        foreach (Type t in comps)
        {
            go.AddComponent(t);
        }
        return go;
    }

    static Transform Point(Transform parent, string name, float x, float y)
    {
        Transform t = Child(parent, name).transform;
        // The offset is local to the parent, so the same numbers work wherever the parent sits.
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    /// An item template: inactive, cloned by the game.
    static GameObject Template(Transform parent, string name, params Type[] comps)
    {
        GameObject go = Child(parent, name, comps);
        // Deactivated after its components are added, so the template itself stays hidden while
        // the game clones it.
        go.SetActive(false);
        return go;
    }

    static void Set(object target, string field, object value)
    {
        // Looks up public and non-public instance fields. A misspelled name makes GetField return
        // null, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void WireAll(GameObject root)
    {
        // Includes inactive children. Only components from the game assembly are wired; engine
        // components are left as they are.
        foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (mb.GetType().Assembly == game)
            {
                Wire(mb);
            }
        }
    }

    /// Fills every empty inspector field (public or [SerializeField], not [HideInInspector]) of a game component:
    /// game scripts from the same hierarchy, else (engine types) a blank placeholder; arrays get the sizes the code indexes.
    static void Wire(MonoBehaviour c)
    {
        // Walks from the concrete type up through its game-assembly base types. DeclaredOnly makes
        // each field visit once, and the walk stops at MonoBehaviour, which is not in the game
        // assembly.
        for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only inspector-visible fields count: public or [SerializeField], and not
                // [HideInInspector] or [NonSerialized].
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute)))
                {
                    continue;
                }
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    // An array that already has entries is left alone.
                    if (v != null && ((Array)v).Length > 0)
                    {
                        continue;
                    }
                    Type et = ft.GetElementType();
                    Component[] found = Existing(c, et);
                    // Script arrays take exactly the components found. Other arrays take their
                    // size from sizes, and a name not in it gives 0, an empty array. For example,
                    // i_stars gets five blanks, "i_stars 0" to "i_stars 4", each under its own
                    // box.
                    int n = Script(et) ? found.Length : sizes.GetValueOrDefault(f.Name);
                    Array arr = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++)
                    {
                        arr.SetValue(i < found.Length ? found[i] : Blank(c, et, f.Name + " " + i, boxed.Contains(f.Name)), i);
                    }
                    f.SetValue(c, arr);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && !(Object)v)
                {
                    // Unity's bool conversion treats a destroyed object like null. An empty script
                    // field gets the first match found, or stays null.
                    f.SetValue(c, Existing(c, ft).FirstOrDefault() ?? Blank(c, ft, f.Name, boxed.Contains(f.Name)));
                }
            }
        }
    }

    /// A game script (not a game UI graphic such as MyText): never invented, only found in the same hierarchy.
    static bool Script(Type t)
    {
        // Graphic-derived game types count as engine-like, so Blank can create them; other game
        // types can only be found.
        return t.Assembly == game && !typeof(Graphic).IsAssignableFrom(t);
    }

    static Component[] Existing(Component c, Type t)
    {
        // Non-scripts never search. Scripts are matched among every component under c's root,
        // inactive ones included, which can include c itself.
        return !Script(t) ? new Component[0] : c.transform.root.GetComponentsInChildren<Component>(true).Where(t.IsInstanceOfType).ToArray();
    }

    static Object Blank(Component owner, Type t, string name, bool box)
    {
        // Game scripts, abstract types and ScriptableObjects are never created here.
        if (Script(t) || t.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(t))
        {
            return null; // game scripts are never invented; inspector data comes from Resources
        }
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            // A boxed field gets an extra parent "<name> box" under the owner, so the blank's
            // parent is an object of its own rather than the owner.
            Transform parent = box ? Child(owner.transform, name + " box").transform : owner.transform;
            GameObject go = Child(parent, name);
            if (t == typeof(GameObject))
            {
                go.AddComponent<Image>(); // UI objects (buttons, icons, panels) carry an Image: the code greys them through it
                return go;
            }
            // Child already added a RectTransform, so a Transform or RectTransform field receives
            // that one instead of a second AddComponent.
            Component have = go.GetComponent(t);
            return have ? have : go.AddComponent(t);
        }
        // Any other Object type, such as a Material, is constructed directly, non-public
        // constructors allowed, and named after its field.
        Object o = (Object)Activator.CreateInstance(t, true);
        o.name = name;
        return o;
    }
}
