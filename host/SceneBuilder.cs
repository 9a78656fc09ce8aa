// The stand-in for Unity's scene files: builds a scene from its root component by filling
// every null serialized field by one rule (see ../shared/DESIGN.md, "The start").
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// One builder serves one scene load: its caches are never cleared, so each load needs a new
/// instance, as the factories in Register make. Objects are made only when a field asks for them:
/// Single makes game components, Named makes scene objects, Child makes engine components, and
/// Element makes array items.
/// </summary>
public class SceneBuilder
{
	/// <summary>Types that the code Instantiates: kept inactive, out of the scene.</summary>
	static readonly HashSet<string> prefabTypes = new HashSet<string> {
		"ComfirmWindow", "MessageWindow", "EventWindow", "ConsumeItem", "ItemPlayer", "GameOrderBtn",
		"SetInformation", "ItemManager", "GrowStatus", "GrowStatusDetail", "GroupPlayer", "ScoutPlayerPnl", "MemberPnl", "MemberStatusPnl",
	};

	/// <summary>Components that sit on a panel of the scene, shown and hidden with it.</summary>
	static readonly Dictionary<string, string> panels = new Dictionary<string, string> {
		{ "Section", "practicePnl" }, { "ScrollView", "teamPnl" }, { "Order", "orderPnl" }, { "Versus", "versusPnl" },
		{ "Shop", "shopPnl" }, { "Facility", "facilityPnl" }, { "Purchaser", "shopPnl" },
		{ "GameReport", "growUpReportPnl" },
	};

	/// <summary>Components that sit in a scene though no field points at them: root type -> their types.</summary>
	static readonly Dictionary<string, string[]> alsoInScene = new Dictionary<string, string[]> {
		{ "Main", new[] { "Facility", "Purchaser", "GameReport" } },
	};

	/// <summary>Containers (and array elements) that sit inside a panel or object: field name -> its field name.</summary>
	static readonly Dictionary<string, string> placedIn = new Dictionary<string, string> {
		{ "infoContens", "infoPnl" }, { "mainInfoTxt", "cutinPnl" }, { "subInfoTxt", "cutinPnl" }, { "statusView", "teamPnl" }, { "statusContents", "statusView" }, { "memberStatusPnl", "statusContents" },
		{ "pitcherPnl", "orderPnl" }, { "batterPnl", "orderPnl" }, { "detailSpeed", "pitcherPnl" }, { "detailControl", "pitcherPnl" },
		{ "detailBreaking", "pitcherPnl" }, { "detailContact", "batterPnl" }, { "detailPower", "batterPnl" }, { "detailRun", "batterPnl" },
		{ "detailThrowing", "batterPnl" }, { "detailDefense", "batterPnl" }, { "detailCoop", "batterPnl" },
		{ "infoDetailTitleTxt", "infoDetailPnl" }, { "infoDetailDateTxt", "infoDetailPnl" },
		{ "infoMessageTxt", "infoDetailPnl" },
		{ "messagePnl", "canvas" },
		{ "selectItemNameTxt", "selectPlayerPnl" }, { "selectItemNumTxt", "selectPlayerPnl" }, { "playerContents", "selectPlayerPnl" },
		{ "groundLevelTxt", "groundPnl" }, { "groundStateTxt", "groundPnl" }, { "groundStateMaxTxt", "groundPnl" }, { "groundStateImg", "groundPnl" },
		{ "groupPlayerContents", "Section.changePracticePnl" }, { "groupPlayerNumTxt", "Section.changePracticePnl" }, { "Section.changePracticePnl", "practicePnl" },
		{ "subPnl", "versusPnl" }, { "resultPnl", "versusPnl" }, { "tournamentTitleTxt", "tournamentPnl" }, { "teamName", "tournamentPnl" }, { "goFinalTxt", "tournamentPnl" },
		{ "dailyCharengeNumTxt", "dailyCharengePnl" }, { "dailyReward1Txt", "dailyCharengePnl" }, { "dailyReward2Txt", "dailyCharengePnl" }, { "dailyReward3Txt", "dailyCharengePnl" },
		{ "dailyTxt", "resultPnl" }, { "proMember9", "subPnl" }, { "proMember10", "subPnl" }, { "proMember11", "subPnl" }, { "proMember12", "subPnl" },
		{ "proMember13", "subPnl" }, { "proMember14", "subPnl" }, { "proMember15", "subPnl" }, { "proMember16", "subPnl" }, { "proMember17", "subPnl" },
		{ "stageTxt", "teamDataPnl" }, { "topTeamName", "teamDataPnl" }, { "topTeamRank", "teamDataPnl" }, { "topTeamScore", "teamDataPnl" },
		{ "botTeamName", "teamDataPnl" }, { "botTeamRank", "teamDataPnl" }, { "botTeamScore", "teamDataPnl" },
		{ "cutinTxt", "cutinPnl" }, { "managerCutTxt", "managerCutPnl" }, { "currentOrderText", "currentOrderPnl" },
		{ "autoTypeTxt", "gameSettingPnl" }, { "stopPlayerID", "gameSettingPnl" },
		{ "resultTopNameTxt", "gameSetPnl" }, { "resultBotNameTxt", "gameSetPnl" }, { "resultTopPointTxt", "gameSetPnl" }, { "resultBotPoinTxt", "gameSetPnl" },
		{ "resultHRTxt", "gameSetPnl" }, { "resultTxt", "gameSetPnl" }, { "resultRankTxt", "gameSetPnl" }, { "backhomeBtn", "gameSetPnl" },
		{ "resetBtn", "gameSetPnl" }, { "resetTxt", "resetBtn" }, { "resetDiaTxt", "resetBtn" }, { "resetItemTxt", "resetBtn" },
		{ "orderContents", "orderChangePnl" },
	};

	/// <summary>Panels and objects that are shown when the scene starts; the others start hidden.</summary>
	static readonly HashSet<string> shownAtStart = new HashSet<string> {
		"homePnl", "menuPnl", "groundPnl", "itemPnl", "targetPos", "infoBGPnl", "statusView", "statusContents", "canvas", "orderContents",
		"groupPlayerContents",
	};

	/// <summary>Components whose own object starts hidden.</summary>
	static readonly HashSet<string> hiddenTypes = new HashSet<string> { "Setting", "Scout", "EntryProTeam" };

	/// <summary>Objects the code finds or compares by name: field name -> object name (array element i: name + (i + 1)).</summary>
	static readonly Dictionary<string, string> objectNames = new Dictionary<string, string> {
		{ "ball", "throwBall" }, { "nameParent", "Seq" }, { "Section.changePracticePnl", "changePracticePnl" },
	};

	/// <summary>Fields of one name that are different objects for different owners: "Type.field" (named as the field).</summary>
	static readonly HashSet<string> ownObjects = new HashSet<string> { "Section.changePracticePnl" };

	/// <summary>Array elements that sit in the same-numbered element of another array (or a plain object so named): field -> holder.</summary>
	static readonly Dictionary<string, string> heldIn = new Dictionary<string, string> {
		{ "memberName", "namePlate" }, { "memberYear", "namePlate" }, { "memberPos", "posPlate" },
		{ "defenseName", "defensePlate" }, { "defenseLifeImg", "defensePlate" },
	};

	/// <summary>Elements that are drag-and-drop plates (DragObject, DropTarget) with the tag the code compares: field -> tag.</summary>
	static readonly Dictionary<string, string> plates = new Dictionary<string, string> {
		{ "namePlate", "Name" }, { "posPlate", "Position" },
	};

	/// <summary>Fields of different objects that hold one and the same component: field name -> the field it shares.</summary>
	static readonly Dictionary<string, string> sameAs = new Dictionary<string, string> {
		{ "infoTeamNameTxt", "schoolNameTxt" },
	};

	/// <summary>Array fields whose length the code relies on; others get DefaultCount elements.</summary>
	static readonly Dictionary<string, int> counts = new Dictionary<string, int> {
		{ "memberPnl", 27 }, { "memberStatusPnl", 27 }, { "detailStatusTxt", 11 },
		{ "nameParent", 27 }, { "namePlate", 27 }, { "memberName", 27 }, { "memberYear", 27 }, { "dlTxt", 27 },
		{ "memberPos", 27 }, { "pitcherPos", 27 }, { "catcherPos", 27 }, { "infieldPos", 27 }, { "outfieldPos", 27 },
		{ "proMember", 18 },
		{ "defenseName", 13 }, { "defenseLifeImg", 13 }, { "scoreBoardTop", 13 }, { "scoreBoardBot", 13 },
	};
	/// <summary>
	/// Example: an array field named proMember gets 18 elements from counts, and any array field
	/// not listed there gets 10.
	/// </summary>
	const int DefaultCount = 10;

	/// <summary>
	/// Public and not readonly, so the folder that Asset reads master data from can be changed
	/// before a scene is built.
	/// </summary>
	public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Assets", "Data");

	/// <summary>
	/// One component per game type for this build; Single stores it here before filling it, so a
	/// field that points back at a type still being built gets the same instance instead of
	/// recursing.
	/// </summary>
	readonly Dictionary<Type, Component> singles = new Dictionary<Type, Component>();
	/// <summary>
	/// Objects made by Named, keyed by field name (or Type.field for ownObjects), so every owner
	/// with a field of that name shares one object.
	/// </summary>
	readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	/// <summary>
	/// Holder objects keyed by field name plus element index, e.g. namePlate4; Plate records each
	/// element it is given here.
	/// </summary>
	readonly Dictionary<string, GameObject> holders = new Dictionary<string, GameObject>();
	/// <summary>
	/// Engine components shared through sameAs, keyed by the field name they share.
	/// </summary>
	readonly Dictionary<string, Component> shared = new Dictionary<string, Component>();
	/// <summary>
	/// Top-level objects made by SceneObject; at the end Build lifts the ones still under building
	/// to the scene root.
	/// </summary>
	readonly List<GameObject> sceneObjects = new List<GameObject>();
	/// <summary>
	/// building is the inactive parent for the scene while it is filled; prefabRoot is the inactive
	/// parent for prefab objects and is kept after Build.
	/// </summary>
	GameObject building, prefabRoot;

	/// <summary>
	/// Each scene name gets a factory that makes a fresh SceneBuilder, so no cache carries over
	/// between loads; Main also gets Facility, Purchaser and GameReport through alsoInScene.
	/// </summary>
	public static void Register()
	{
		SceneManager.Register("Main", () => new SceneBuilder().Build(typeof(Main), typeof(Scout)));
		SceneManager.Register("Game", () => new SceneBuilder().Build(typeof(Game), typeof(GameAnimation)));
		SceneManager.Register("loading", () => new SceneBuilder().Build(typeof(Loading)));
	}

	public void Build(params Type[] roots)
	{
		// Each component is added while its object sits under building or prefabs, both inactive,
		// so nothing built is active in the hierarchy until the fields of all roots are filled.
		building = new GameObject("building");
		building.SetActive(false);
		// Prefab objects stay under this inactive root; they are listed in Engine.prefabs and
		// never moved into the scene.
		prefabRoot = new GameObject("prefabs");
		prefabRoot.SetActive(false);
		// Roots go first, and any game type that a root's fields reach is made while that root is
		// filled.
		foreach (Type t in roots) Single(t);
		// Extra types are looked up by name in the root's assembly; Single returns the cached one
		// if a field already reached that type.
		foreach (Type t in roots) foreach (string n in alsoInScene.GetValueOrDefault(t.Name, new string[0])) Single(t.Assembly.GetType(n));
		// Only objects still directly under building move; an object made as a child of a panel or
		// an owner keeps its parent.
		foreach (GameObject go in sceneObjects) if (go.transform.parent == building.transform) go.transform.SetParent(null, false);
		// No SceneObject is left under building by now, so destroying it removes only the helper.
		Object.Destroy(building);
	}

	/// <summary>
	/// Fill walks base classes only while this holds, so it stops at MonoBehaviour; game types are
	/// also the only ones shared through Single.
	/// </summary>
	static bool IsGameType(Type t) { return t.Assembly == typeof(Main).Assembly; }

	Component Single(Type t)
	{
		if (singles.TryGetValue(t, out Component found)) return found;
		GameObject go;
		// A prefab type always gets its own inactive object; a panel type goes on the panel's
		// object, so Shop and Purchaser share shopPnl; every other type gets its own top-level
		// object, hidden only for hiddenTypes.
		if (prefabTypes.Contains(t.Name)) {
			go = new GameObject(t.Name);
			go.transform.SetParent(prefabRoot.transform, false);
			Engine.prefabs.Add(go);
		} else if (panels.TryGetValue(t.Name, out string panel)) {
			go = Named(panel);
		} else {
			go = SceneObject(t.Name, !hiddenTypes.Contains(t.Name));
		}
		Component c = go.AddComponent(t);
		// Stored before Fill, so a cycle of references between game types ends at this cache.
		singles[t] = c;
		Fill(c);
		return c;
	}

	GameObject SceneObject(string name, bool active)
	{
		GameObject go = new GameObject(name);
		// Only the object's own flag is set here; the object shows only once Build lifts it out of
		// building.
		go.SetActive(active);
		go.transform.SetParent(building.transform, false);
		sceneObjects.Add(go);
		return go;
	}

	GameObject Named(string field)
	{
		if (named.TryGetValue(field, out GameObject go)) return go;
		// Example: the field ball gives an object named throwBall, and Section.changePracticePnl
		// gives changePracticePnl under practicePnl.
		string name = objectNames.TryGetValue(field, out string objectName) ? objectName : field;
		// The parent is made first through Named, so chains such as memberStatusPnl to
		// statusContents to statusView to teamPnl nest fully; every chain must end at a field with
		// no entry.
		if (placedIn.TryGetValue(field, out string panel)) {
			go = Child(typeof(Transform), name, Named(panel).transform).gameObject;
			// A child starts shown only if shownAtStart lists it, whatever state its parent is in.
			go.SetActive(shownAtStart.Contains(field));
		} else {
			go = SceneObject(name, shownAtStart.Contains(field));
		}
		// Such an object also gets a Text that shows its own field name, e.g. mainInfoTxt.
		if (field.EndsWith("Txt")) go.AddComponent<Text>().text = field;
		named[field] = go;
		return go;
	}

	void Fill(Component c)
	{
		// DeclaredOnly lists one class's fields at a time, so the loop climbs through each game
		// base class in turn.
		for (Type t = c.GetType(); t != null && IsGameType(t); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Fields are chosen the way Unity's serializer chooses them (public or
				// [SerializeField], not [NonSerialized]), and readonly fields are skipped too.
				if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				object current = f.GetValue(c);
				// A value already set by an initializer or an earlier fill is kept; for Unity
				// objects the overloaded != counts a destroyed object as empty.
				if (current is Object o ? o != null : current != null) continue;
				object value = Value(f.FieldType, f.Name, c);
				// Null means this builder does not make the type (strings, arrays of plain values,
				// other classes), so the field keeps its value.
				if (value != null) f.SetValue(c, value);
			}
		}
	}

	object Value(Type t, string field, Component owner)
	{
		if (t.IsArray) {
			Type e = t.GetElementType();
			// Only arrays of Unity objects are made; any other array stays null.
			if (!typeof(Object).IsAssignableFrom(e)) return null;
			Array array = Array.CreateInstance(e, counts.TryGetValue(field, out int n) ? n : DefaultCount);
			for (int i = 0; i < array.Length; i++) array.SetValue(Element(e, field, i, owner), i);
			return array;
		}
		// Inside a prefab, a GameObject field gets a new child of its owner, so each copy brings
		// its own; in the scene it gets the shared object for that field name, or for Type.field
		// when ownObjects lists it.
		if (t == typeof(GameObject)) return InPrefab(owner) ? Child(typeof(Transform), field, owner.transform).gameObject
			: Named(ownObjects.Contains(owner.GetType().Name + "." + field) ? owner.GetType().Name + "." + field : field);
		// Each ScriptableObject field gets an instance of its own, read from master data on every
		// call.
		if (typeof(ScriptableObject).IsAssignableFrom(t)) return Asset(t);
		if (typeof(Component).IsAssignableFrom(t)) {
			if (IsGameType(t)) return Single(t);
			// Example: infoTeamNameTxt maps to schoolNameTxt, so whichever of the two is filled
			// first makes the Text and stores it under schoolNameTxt, and the other field gets
			// that same Text.
			string key = sameAs.TryGetValue(field, out string other) ? other : field;
			if (shared.TryGetValue(key, out Component made)) return made;
			Component child = Child(t, field, placedIn.TryGetValue(field, out string panel) ? Named(panel).transform : owner.transform);
			// Only sameAs targets are stored; every other engine component field gets a new child
			// object.
			if (sameAs.ContainsValue(key)) shared[key] = child;
			return child;
		}
		if (typeof(Object).IsAssignableFrom(t)) return Blank(t, field);
		return null;
	}

	object Element(Type e, string field, int i, Component owner)
	{
		// Example: nameParent takes the prefix Seq and counts from one, giving Seq1 to Seq27;
		// memberPnl counts from zero, giving memberPnl0 to memberPnl26.
		string name = objectNames.TryGetValue(field, out string prefix) ? prefix + (i + 1) : field + i;
		if (e == typeof(GameObject)) return Value(e, name, owner);
		if (typeof(Component).IsAssignableFrom(e)) {
			// The element's own name is looked up first, so proMember9 to proMember17 go under
			// subPnl while proMember0 to proMember8 stay under the owner.
			Transform parent = placedIn.TryGetValue(name, out string panel) || placedIn.TryGetValue(field, out panel) ? Named(panel).transform : owner.transform;
			// heldIn sends element i into element i of the holder, e.g. memberName3 into
			// namePlate3.
			Component c = Child(e, name, heldIn.TryGetValue(field, out string holder) ? Holder(holder, i, owner) : parent);
			// Each game-type element is a component of its own, filled here and not shared through
			// Single.
			if (IsGameType(e)) Fill(c);
			if (plates.ContainsKey(field)) Plate(c.gameObject, field, i);
			return c;
		}
		return Value(e, name, owner);
	}

	/// <summary>A prefab's own objects are inside it, copied with it.</summary>
	bool InPrefab(Component c) { return c.transform.root == prefabRoot.transform; }

	/// <summary>The i-th element of the holder field (made as a plain object if no field made it).</summary>
	Transform Holder(string field, int i, Component owner)
	{
		// Plate records plate elements as it makes them; if the holder has no entry yet, a plain
		// child of the owner named field plus index is made and passed through Plate, which
		// records it and, for a plates field, turns it into a plate.
		if (!holders.TryGetValue(field + i, out GameObject go)) Plate(go = Child(typeof(Transform), field + i, owner.transform).gameObject, field, i);
		return go.transform;
	}

	/// <summary>A drag-and-drop plate: DragObject and DropTarget sharing the plate's CanvasGroup, tagged for DropTarget.</summary>
	void Plate(GameObject go, string field, int i)
	{
		// Every element passed in is recorded, plate or not, so Holder can find it by field name
		// and index.
		holders[field + i] = go;
		if (!plates.TryGetValue(field, out string tag)) return;
		go.tag = tag;
		DragObject drag = go.AddComponent<DragObject>();
		DropTarget drop = go.AddComponent<DropTarget>();
		// Both components get the same CanvasGroup, taken from the object itself.
		drag.canvasGroup = drop.canvasGroup = go.GetComponent<CanvasGroup>();
		// Only the DropTarget's serialized fields are filled; the DragObject keeps what was set
		// here.
		Fill(drop);
	}

	static Component Child(Type t, string field, Transform parent)
	{
		GameObject go = new GameObject(field);
		go.transform.SetParent(parent, false);
		// A Transform request returns the new object's transform; for other types, a component of
		// that type already on the object is used before a new one is added.
		return t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
	}

	static Object Blank(Type t, string field)
	{
		// The true argument lets a non-public parameterless constructor be used.
		Object o = (Object)Activator.CreateInstance(t, true);
		o.name = field;
		return o;
	}

	/// <summary>Master data: src/Assets/Data/&lt;Type&gt;.json, read as Unity reads the asset.</summary>
	static object Asset(Type t)
	{
		string path = Path.Combine(DataFolder, t.Name + ".json");
		// When the file is missing the field gets an empty instance, so a scene still builds
		// without its master data.
		object asset = File.Exists(path) ? JsonUtility.FromJson(File.ReadAllText(path), t) : Activator.CreateInstance(t, true);
		((Object)asset).name = t.Name;
		return asset;
	}
}
