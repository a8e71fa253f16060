// Host-only: the shop at work, as the game scene file would hold it (builder orders 30..39).
// The street's buyer points (spawn and exit; the shelf, cashbox and vending machine carry their own, built
// with them), the buyer, thief, ragdoll, teller and passer prefabs (their AI graphs are played by
// BuyerGraph.cs), the crowd's paths with waypoints, the shop's zones (BuyerTriggerZone, SoundZoneHook) and
// the tooltips. The player's body and the MessController are the interactions' builder's.
using System.Collections.Generic;
using System.Linq;
using Game;
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The shop's inside (the zones): x -8..8, z -6.5..8 (the main door at z -7); the street in front of it.
    public static readonly Vector3 ShopCenter = new Vector3(0f, 1.5f, 0.75f), ShopSize = new Vector3(16f, 3f, 14.5f);
    public static GameObject BuyerPrefabMale, BuyerPrefabFemale, ThiefPrefab, PasserPrefab, TellerPrefab;

    static GameObject At(string name, Transform parent, Vector3 local)
    {
        var go = Kit.Obj(name, parent);
        go.transform.localPosition = local;
        return go;
    }

    // A buyer point of the type, "<type> Point" under the parent.
    static void Point(GameObject parent, PointType type, Vector3 local) =>
        Kit.Add<BuyerPoint>(At(type + " Point", parent.transform, local), ("pointerType", type));

    // A walking figure: Blackboard, a body collider (AI: kinematic, tag and layer "AI"); child 0 its voice.
    static GameObject Figure(string name, bool ai)
    {
        var go = Kit.Obj(name);
        go.AddComponent<Blackboard>();
        Kit.Obj("Voice", go).AddComponent<AudioSource>();
        Kit.Box(go, new Vector3(0, 0.9f, 0), new Vector3(0.5f, 1.8f, 0.5f));
        if (ai)
        {
            go.tag = "AI";
            go.layer = LayerMask.NameToLayer("AI");
            var rb = go.AddComponent<Rigidbody>();
            rb.isKinematic = true; rb.useGravity = false;
        }
        return go;
    }

    [SceneBuilder(GameElements, 30)]
    static void BuildShop()
    {
        // The project's layer matrix: walking figures do not touch the sound zones.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"), LayerMask.NameToLayer("Sound Zone"));

        // ---------- street points ----------
        var points = Kit.Obj("Buyer Points").transform;
        Point(At("Spawn Left", points, new Vector3(-12, 0, -10)), PointType.Spawn, Vector3.zero);
        Point(At("Spawn Right", points, new Vector3(12, 0, -10)), PointType.Spawn, Vector3.zero);
        Point(At("Exit Left", points, new Vector3(-12, 0, -11)), PointType.Exit, Vector3.zero);
        Point(At("Exit Right", points, new Vector3(12, 0, -11)), PointType.Exit, Vector3.zero);

        // ---------- the shop's zones ----------
        var zone = Kit.Obj("Shop Zone");
        zone.transform.position = ShopCenter;
        Kit.Box(zone, Vector3.zero, ShopSize, true);
        zone.AddComponent<BuyerTriggerZone>();
        var sound = Kit.Obj("Sound Zone");
        sound.layer = LayerMask.NameToLayer("Sound Zone");
        sound.transform.position = ShopCenter;
        Kit.Box(sound, Vector3.zero, ShopSize, true);
        Kit.Add<SoundZoneHook>(sound, ("SoundZone", SoundZone.Shop));
        BuildVisitors();
        BuildCrowd();
        BuildTooltips();
    }

    static void BuildVisitors()
    {
        // The walk and idle clips the AI graph plays, looping: set on their states, which take a clip's wrap
        // mode only when it is added.
        void Clips(GameObject go, params (float, string)[] walkEvents)
        {
            Kit.Clip(go, "Walk", 1f, walkEvents);
            Kit.Clip(go, "Idle", 1f);
            var anim = go.GetComponent<Animation>();
            anim["Walk"].wrapMode = anim["Idle"].wrapMode = WrapMode.Loop;
            anim.playAutomatically = false;
        }
        GameObject Buyer(string name, BuyerType type)
        {
            var go = Figure(name, true);
            Clips(go, (0.5f, "SpawnDirtyProbability"));
            Kit.Add<BuyerController>(go, ("BuyerType", type), ("BoxObject", Kit.Obj("Box", go)));
            go.AddComponent<BuyerGraph>();
            return Kit.Prefab(go);
        }
        BuyerPrefabMale = Buyer("Buyer Male", BuyerType.Male);
        BuyerPrefabFemale = Buyer("Buyer Female", BuyerType.Female);

        var ragdoll = Kit.Obj("Thief Ragdoll");
        ragdoll.AddComponent<ThiefRagdollDelete>();
        var thief = Figure("Thief", false);
        thief.layer = LayerMask.NameToLayer("Interact");
        Clips(thief);
        Kit.Add<ThiefController>(thief, ("interactionButtons", InteractionButtons.Use),
            ("BoxObject", Kit.Obj("Box", thief)), ("Ragdoll", Kit.Prefab(ragdoll)));
        thief.AddComponent<ThiefGraph>();
        ThiefPrefab = Kit.Prefab(thief);

        Kit.Set(Buyers, ("BuyersPrefabs", new[] { BuyerPrefabMale, BuyerPrefabFemale }), ("ThiefPrefab", ThiefPrefab),
            ("TimeBeforeNextThief", 300));

        var teller = Kit.Obj("Teller");
        teller.AddComponent<Animator>();
        teller.AddComponent<TellerController>();
        TellerPrefab = Kit.Prefab(teller);
        foreach (var t in Game.Tellers) if (t.TellerPrefab == null) t.TellerPrefab = TellerPrefab;
    }

    // Two sidewalk paths (start, middle, end waypoints; the end removes the passer) and a passer prefab.
    static void BuildCrowd()
    {
        var paths = new List<PathCreator>();
        foreach (var (name, z, dir) in new[] { ("Path A", -14f, 1f), ("Path B", -16f, -1f) })
        {
            var path = Kit.Obj(name, Crowd.transform);
            for (int i = 0; i < 3; i++)
            {
                var wp = At("Waypoint " + i, path.transform, new Vector3(dir * (i * 20f - 20f), 0, z));
                var type = i == 0 ? WaypointVisualizer.POINT_TYPE.StartPoint : i == 2 ? WaypointVisualizer.POINT_TYPE.EndPoint : WaypointVisualizer.POINT_TYPE.StandartPoint;
                Kit.Add<WaypointVisualizer>(wp, ("PointType", type));
                if (i == 2) Kit.Box(wp, Vector3.zero, new Vector3(1f, 2f, 1f), true);
            }
            var pc = path.AddComponent<PathCreator>();
            pc.Waypoints = Enumerable.Range(0, 3).Select(i => path.transform.GetChild(i)).ToList();
            paths.Add(pc);
        }
        GameObject Passer(string name, bool man)
        {
            var go = Figure(name, true);
            go.AddComponent<Animator>();
            Kit.Add<PasserController>(go, ("IsMan", man), ("IsGirl", !man));
            go.AddComponent<PasserGraph>();
            return Kit.Prefab(go);
        }
        PasserPrefab = Passer("Passer Man", true);
        Kit.Set(Crowd, ("PathsList", paths), ("HumanPrefabs", new[] { PasserPrefab, Passer("Passer Girl", false) }));
    }

    // The tooltip under the HUD canvas (it follows the mouse and lets the pointer through) and triggers on the
    // HUD's bars and money.
    static void BuildTooltips()
    {
        var tip = Kit.UI("Tooltip", GameCanvas, false);
        var header = Kit.Text("Header", tip.transform);
        var content = Kit.Text("Content", tip.transform);
        header.raycastTarget = content.raycastTarget = false;
        var hook = Kit.Add<TooltipHook>(tip, ("HeaderFieldText", header), ("ContentFieldText", content),
            ("LayoutElement", Kit.Set(tip.AddComponent<LayoutElement>(), "ignoreLayout", true)), ("CharacterWrapLimit", 80));
        Kit.Add<TooltipSystem>(Kit.Obj("Tooltip System"), ("tooltipHook", hook));
        foreach (var bar in new[] { "Hunger", "Water" })
            Kit.Add<TooltipTrigger>(Kit.Find("Canvas/HUD/" + bar), ("UseLocalization", true), ("HeaderKey", bar + "Header"), ("ContentKey", bar));
        Kit.Add<TooltipTrigger>(Kit.Find("Canvas/HUD/Money"), ("Header", "Money"), ("Content", "Withdraw the cashbox's money in the My shop app."));
    }
}
