// The host's part: the app's scene (built in CinemaScene.Build.cs), its frames and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class CinemaScene
{
	public class Options
	{
		public string strDataPath;									// Application.persistentDataPath (default ~/cinema_data)
		public string strAppPath;									// Application.dataPath (default the program's folder)
		public VR_System_Type.ESystemType? eSystemType;				// unset: VR_System_Type's own default
		public MediaPlayerCtrl.EMediaPlayerType? eMediaPlayerType;	// unset: MediaPlayerCtrl's own default
		public bool bDemo;											// VR_System_Type._bIsDemo
		public bool? bUseNativeCopy;								// unset: FenredexNativeRenderer's own default
		public float fFrameTime = 1f / 30f;
		public float fStartTime = 0.5f;								// frames Run runs before the first command
	}

	public Options options;
	public GameObject root;
	public bool bFinished;

	GameObject prefabRoot;

	IEnumerable<GameObject> SceneObjects()
	{
		return EngineHost.AllObjects.Where(go => !IsPrefab(go));
	}

	bool IsPrefab(GameObject go)
	{
		Transform tr = go.transform;
		while (tr.parent != null) tr = tr.parent;
		return tr.gameObject == prefabRoot;
	}

	public static readonly int iLayerUI = LayerMask.NameToLayer("UI");

	// ---- lookups ----

	/// <summary>The scene's object of that name, an active one first.</summary>
	public GameObject Find(string strName)
	{
		return FindAll(strName).OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
	}

	public IEnumerable<GameObject> FindAll(string strName)
	{
		return SceneObjects().Where(go => go.name == strName);
	}

	/// <summary>The first component of that type in the scene (active or not).</summary>
	public T Get<T>() where T : Component
	{
		return All<T>().FirstOrDefault();
	}

	public IEnumerable<T> All<T>() where T : Component
	{
		return SceneObjects().SelectMany(go => go.GetComponents<T>());
	}

	// ---- frames ----

	public void Step(int iFrames = 1)
	{
		for (int i = 0; i < iFrames && !EngineHost.bQuit; i++)
		{
			EngineHost.Step(options.fFrameTime);
		}
		if (EngineHost.bQuit)
		{
			bFinished = true;
		}
	}

	public void Wait(float fSeconds)
	{
		Step(Math.Max(1, (int)Math.Round(fSeconds / options.fFrameTime)));
	}

	public void Shutdown()
	{
		EngineHost.Shutdown();
	}

	// ---- pointer ----

	/// <summary>
	/// The transform the active system points with (its head or controller), which CameraRigControllers
	/// copies to vrController each frame.
	/// </summary>
	public Transform GetPointer()
	{
		CameraRigControllers rig = Get<CameraRigControllers>();
		MethodInfo method = typeof(CameraRigControllers).GetMethod("GetMainControllerTransform", BindingFlags.Instance | BindingFlags.NonPublic);
		try
		{
			return (Transform)method.Invoke(rig, null) ?? rig.vrController;
		}
		catch (TargetInvocationException)
		{
			return rig.vrController;
		}
	}

	/// <summary>
	/// Turns the active pointer to the centre of the target's collider (or to a point given in
	/// fractions of its size, -0.5..0.5), runs frames until RaycastEyeController's ray hits it, and
	/// returns null or what went wrong.
	/// </summary>
	public string Aim(GameObject target, float fU = 0f, float fV = 0f)
	{
		BoxCollider box = target.GetComponent<BoxCollider>();
		Vector3 vPoint = box.transform.TransformPoint(box.center + Vector3.Scale(box.size, new Vector3(fU, fV, 0f)));
		Transform pointer = GetPointer();
		Quaternion rotation = Quaternion.LookRotation(vPoint - pointer.position);
		CardboardHead head = pointer.GetComponent<CardboardHead>();
		if (head != null)
		{
			// The head follows the viewer's pose: turn the pose so that the head ends up this way.
			Quaternion local = pointer.parent == null ? rotation : Quaternion.Inverse(pointer.parent.rotation) * rotation;
			Quaternion mapping = pointer.localRotation * Quaternion.Inverse(Cardboard.SDK.HeadPose.Orientation);
			Cardboard.SDK.SetHeadOrientation(Quaternion.Inverse(mapping) * local);
		}
		else
		{
			pointer.rotation = rotation;
		}
		Transform ray = Get<CameraRigControllers>().vrController;
		RaycastHit hit = new RaycastHit();
		for (int i = 0; i < 6 && !bFinished; i++)
		{
			Step();
			Physics.Raycast(new Ray(ray.position, ray.forward), out hit, 5.5f, 1 << iLayerUI);
			if (hit.collider == box)
			{
				Step();
				return null;
			}
		}
		return hit.collider == null ? target.name + " is out of reach" : target.name + " is behind " + hit.collider.name;
	}

	/// <summary>
	/// A shown object by its name or by the text it shows, given back as the object whose UI-layer
	/// collider the pointer can hit (itself or the nearest parent with one).
	/// </summary>
	public GameObject FindTarget(string strTarget)
	{
		List<GameObject> shown = ShownObjects().ToList();
		foreach (StringComparison eCompare in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
		{
			List<GameObject> found = shown.Where(go => string.Equals(go.name, strTarget, eCompare)).ToList();
			found.AddRange(shown.Where(go => string.Equals(ShownText(go)?.Trim(), strTarget, eCompare)));
			GameObject target = found.Select(HitObject).FirstOrDefault(go => go != null && go.GetComponent<BoxCollider>().enabled);
			if (target != null)
			{
				return target;
			}
		}
		return null;
	}

	static GameObject HitObject(GameObject go)
	{
		for (Transform tr = go.transform; tr != null; tr = tr.parent)
		{
			if (tr.gameObject.layer == iLayerUI && tr.GetComponent<BoxCollider>() != null)
			{
				return tr.gameObject;
			}
		}
		return null;
	}

	// ---- input ----

	public void PressKey(KeyCode eKey)
	{
		Input.SetKey(eKey, true);
		Step();
		Input.SetKey(eKey, false);
		Step();
	}

	public void PressMouse(int iButton)
	{
		Input.SetMouseButton(iButton, true);
		Step();
		Input.SetMouseButton(iButton, false);
		Step();
	}

	void Press(Action<bool> setDown)
	{
		setDown(true);
		Step();
		setDown(false);
		Step();
	}

	/// <summary>
	/// A controller button of the active system, through its stand-in: trigger, menu, back,
	/// touchpad left|right|up|down, swipe left|right|up|down (SteamVR), dpad up|down (Oculus remote),
	/// connect / disconnect (the SteamVR, Oculus Touch or Gear VR controllers, off at the start).
	/// False when the system lacks it.
	/// </summary>
	public bool PressButton(string strButton)
	{
		string[] strWords = strButton.ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string strName = strWords.Length > 0 ? strWords[0] : string.Empty;
		Vector2 vDir = strWords.Length < 2 ? Vector2.zero : strWords[1] == "left" ? new Vector2(-1f, 0f) : strWords[1] == "right" ? new Vector2(1f, 0f) :
			strWords[1] == "up" ? new Vector2(0f, 1f) : strWords[1] == "down" ? new Vector2(0f, -1f) : Vector2.zero;
		bool bDirection = vDir != Vector2.zero;
		switch (VR_System_Type.eStaticSystemType)
		{
			case VR_System_Type.ESystemType.STEAM_VR:
			{
				CameraRigControllers rig = Get<CameraRigControllers>();
				SteamVR_Controller.Device device = SteamVR_Controller.Input(rig.GetMainSteamControllerIndex());
				if (strName == "connect" || strName == "disconnect")
				{
					rig.controllerSteamVR_L.gameObject.SetActive(strName == "connect");
					rig.controllerSteamVR_R.gameObject.SetActive(strName == "connect");
					Step();
				}
				else if (strName == "trigger") Press(b => device.SetPress(Valve.VR.EVRButtonId.k_EButton_SteamVR_Trigger, b));
				else if (strName == "menu" || strName == "back") Press(b => device.SetPress(Valve.VR.EVRButtonId.k_EButton_ApplicationMenu, b));
				else if (strName == "touchpad" && bDirection)
				{
					device.SetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0, vDir * 0.9f);
					Press(b => device.SetPress(Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad, b));
				}
				else if (strName == "swipe" && bDirection)
				{
					device.SetTouch(Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad, true);
					for (int i = -4; i <= 4; i++)
					{
						device.SetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0, vDir * (0.2f * i));
						Step();
					}
					device.SetTouch(Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad, false);
					device.SetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0, Vector2.zero);
					Step();
				}
				else return false;
				return true;
			}
			case VR_System_Type.ESystemType.OCULUS:
			case VR_System_Type.ESystemType.GEAR_VR:
			{
				bool bOculus = VR_System_Type.eStaticSystemType == VR_System_Type.ESystemType.OCULUS;
				OVRInput.Controller eRight = bOculus ? OVRInput.Controller.RTouch : OVRInput.Controller.RTrackedRemote;
				if (strName == "connect" || strName == "disconnect")
				{
					OVRInput.SetControllerConnected(eRight, strName == "connect");
					OVRInput.eActiveController = strName == "connect" ? eRight : OVRInput.Controller.None;
					Step();
				}
				else if (strName == "trigger") Press(b => OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, bOculus ? eRight : OVRInput.Controller.Active, b));
				else if (strName == "menu" && bOculus) Press(b => OVRInput.SetRawButton(OVRInput.RawButton.A, OVRInput.Controller.Active, b));
				else if (strName == "back" && bOculus) Press(b => OVRInput.SetRawButton(OVRInput.RawButton.B, OVRInput.Controller.Active, b));
				else if (strName == "menu" || strName == "back") Press(b => OVRInput.SetButton(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active, b));
				else if ((strName == "touchpad" || strName == "thumbstick") && bDirection)
				{
					OVRInput.Axis2D eAxis = bOculus ? OVRInput.Axis2D.PrimaryThumbstick : OVRInput.Axis2D.PrimaryTouchpad;
					Press(b => OVRInput.SetAxis2D(eAxis, OVRInput.Controller.Active, b ? vDir : Vector2.zero));
				}
				else if (strName == "dpad" && bOculus && vDir.y != 0f)
				{
					OVRInput.Button eDpad = vDir.y > 0f ? OVRInput.Button.DpadUp : OVRInput.Button.DpadDown;
					Press(b => OVRInput.SetButton(eDpad, OVRInput.Controller.Remote, b));
				}
				else return false;
				return true;
			}
			case VR_System_Type.ESystemType.DAYDREAM:
				if (strName == "trigger") Press(GvrControllerInput.SetClickButton);
				else if (strName == "menu" || strName == "back") Press(GvrControllerInput.SetAppButton);
				else return false;
				return true;
			case VR_System_Type.ESystemType.CARDBOARD:
				if (strName != "trigger") return false;
				Cardboard.SDK.PullTrigger();
				Step();
				return true;
		}
		return false;
	}

	// ---- the view ----

	/// <summary>Active objects that are not moved out of sight by an AntUI_Hider, in hierarchy order.</summary>
	public IEnumerable<GameObject> ShownObjects()
	{
		foreach (GameObject go in EngineHost.AllObjects.Where(go => go.transform.parent == null && go != prefabRoot).ToArray())
		{
			foreach (GameObject shown in Shown(go.transform))
			{
				yield return shown;
			}
		}
	}

	static IEnumerable<GameObject> Shown(Transform tr)
	{
		AntUI_Hider hider = tr.GetComponent<AntUI_Hider>();
		if (!tr.gameObject.activeInHierarchy || (hider != null && hider.bIsHided))
		{
			yield break;
		}
		yield return tr.gameObject;
		foreach (Transform child in tr)
		{
			foreach (GameObject go in Shown(child))
			{
				yield return go;
			}
		}
	}

	static string ShownText(GameObject go)
	{
		TextMesh textMesh = go.GetComponent<TextMesh>();
		MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();
		if (textMesh != null && (meshRenderer == null || meshRenderer.enabled))
		{
			return textMesh.text;
		}
		Text text = go.GetComponent<Text>();
		return text != null && text.enabled ? text.text : null;
	}

	static Texture ShownTexture(GameObject go)
	{
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.enabled && !(renderer is LineRenderer) && renderer.sharedMaterial != null && go.GetComponent<TextMesh>() == null)
		{
			return renderer.sharedMaterial.mainTexture;
		}
		Image image = go.GetComponent<Image>();
		if (image != null && image.enabled)
		{
			if (image.material != null && image.material.GetTexture("_MainTex2") != null)
			{
				return image.material.GetTexture("_MainTex2");
			}
			return image.sprite != null ? image.sprite.texture : null;
		}
		return null;
	}

	/// <summary>What the view shows: the shown objects' texts and textures, and the GUI's labels.</summary>
	public string Show()
	{
		StringWriter writer = new StringWriter();
		foreach (GameObject go in ShownObjects())
		{
			string strText = ShownText(go);
			if (!string.IsNullOrEmpty(strText))
			{
				writer.WriteLine(go.name + ": " + strText.Replace("\n", "\\n"));
			}
			Texture texture = ShownTexture(go);
			if (texture != null)
			{
				writer.WriteLine(go.name + " [" + (texture.name != string.Empty ? texture.name : texture.width + "x" + texture.height) + "]");
			}
		}
		if (GUI.DrawnTexts.Count > 0)
		{
			writer.WriteLine("gui: " + string.Join(" | ", GUI.DrawnTexts));
		}
		return writer.ToString();
	}

	// ---- commands ----

	/// <summary>
	/// Runs frames for the start, then one command a line until quit, Application.Quit or the end
	/// of the input.
	/// </summary>
	public void Run(TextReader input, TextWriter output)
	{
		Wait(options.fStartTime);
		string strLine;
		while (!bFinished && (strLine = input.ReadLine()) != null)
		{
			Execute(strLine, output);
		}
	}

	/// <summary>One command: aim, key, button, axis, gui, wait, show, quit. False once the program ends.</summary>
	public bool Execute(string strLine, TextWriter output)
	{
		strLine = strLine.Trim();
		int iSpace = strLine.IndexOf(' ');
		string strCommand = (iSpace < 0 ? strLine : strLine.Substring(0, iSpace)).ToLowerInvariant();
		string strArg = iSpace < 0 ? string.Empty : strLine.Substring(iSpace + 1).Trim();
		try
		{
			switch (strCommand)
			{
				case "":
				case "#":
					break;
				case "aim":
					output.Write(AimCommand(strArg));
					break;
				case "key":
					KeyCode eKey;
					// "key <KeyCode> down" holds the key (or mouse button) until "key <KeyCode> up".
					bool? bHold = strArg.EndsWith(" down", StringComparison.OrdinalIgnoreCase) ? true : strArg.EndsWith(" up", StringComparison.OrdinalIgnoreCase) ? false : (bool?)null;
					if (bHold.HasValue)
						strArg = strArg.Substring(0, strArg.LastIndexOf(' ')).Trim();
					if (strArg.StartsWith("mouse", StringComparison.OrdinalIgnoreCase) && int.TryParse(strArg.Substring(5), out int iButton))
					{
						if (bHold.HasValue) { Input.SetMouseButton(iButton, bHold.Value); Step(); }
						else PressMouse(iButton);
					}
					else if (Enum.TryParse(strArg, true, out eKey) && !int.TryParse(strArg, out _))
					{
						if (bHold.HasValue) { Input.SetKey(eKey, bHold.Value); Step(); }
						else PressKey(eKey);
					}
					else
						output.WriteLine("unknown key: " + strArg);
					break;
				case "button":
					if (!PressButton(strArg))
						output.WriteLine("no button '" + strArg + "' on " + VR_System_Type.eStaticSystemType);
					break;
				case "gui":
					// "gui <label> #n" clicks the n-th button drawn with that label.
					int iHash = strArg.LastIndexOf(" #");
					if (iHash > 0 && int.TryParse(strArg.Substring(iHash + 2), out int iNth) && iNth > 0)
						GUI.ClickButton(strArg.Substring(0, iHash).Trim(), iNth);
					else
						GUI.ClickButton(strArg);
					Step();
					break;
				case "axis":
					// "axis <name> <value>" holds an input axis at the value until it is set again.
					string[] strAxis = strArg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					float fValue;
					if (strAxis.Length == 2 && float.TryParse(strAxis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
					{ Input.SetAxis(strAxis[0], fValue); Step(); }
					else
						output.WriteLine("axis needs a name and a value: " + strArg);
					break;
				case "wait":
					float fSeconds;
					if (float.TryParse(strArg, NumberStyles.Float, CultureInfo.InvariantCulture, out fSeconds) && fSeconds >= 0f && fSeconds <= 3600f)
						Wait(fSeconds);
					else
						output.WriteLine("wait needs seconds: " + strArg);
					break;
				case "show":
					output.Write(Show());
					break;
				case "quit":
					bFinished = true;
					break;
				default:
					if (!strCommand.StartsWith("#"))
						output.WriteLine("unknown command: " + strCommand + " (aim, key, button, axis, gui, wait, show, quit)");
					break;
			}
		}
		catch (Exception e)
		{
			output.WriteLine("error: " + e.Message);
		}
		output.Flush();
		return !bFinished;
	}

	string AimCommand(string strArg)
	{
		if (strArg == string.Empty)
		{
			return "aim needs a name or a shown text\n";
		}
		GameObject target = FindTarget(strArg);
		float fU = 0f, fV = 0f;
		string[] strWords = strArg.Split(' ');
		if (target == null && strWords.Length > 2
			&& float.TryParse(strWords[strWords.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out fU)
			&& float.TryParse(strWords[strWords.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fV))
		{
			target = FindTarget(string.Join(" ", strWords, 0, strWords.Length - 2));
		}
		if (target == null)
		{
			return "nothing shown to aim at: " + strArg + "\n";
		}
		string strProblem = Aim(target, Mathf.Clamp(fU, -0.5f, 0.5f), Mathf.Clamp(fV, -0.5f, 0.5f));
		return strProblem == null ? string.Empty : strProblem + "\n";
	}

	// ---- references the scene leaves to the helper ----

	static readonly Type[] typesByNameOnly = { typeof(Transform), typeof(TextMesh), typeof(Text), typeof(Image), typeof(Renderer), typeof(Collider), typeof(Camera), typeof(Slider), typeof(Scrollbar) };
	Dictionary<string, Texture2D> dictPlaceholders = new Dictionary<string, Texture2D>();

	/// <summary>A blank texture standing for missing art, named after what it stands for.</summary>
	public Texture2D Placeholder(string strName)
	{
		Texture2D texture;
		if (!dictPlaceholders.TryGetValue(strName, out texture))
		{
			texture = new Texture2D(4, 4) { name = strName };
			dictPlaceholders[strName] = texture;
		}
		return texture;
	}

	/// <summary>
	/// Fills every project component's unset inspector fields: textures, sprites, materials and audio clips with
	/// placeholders, objects by the field's name, components by the field's name or else by type,
	/// nearest first (own object and children, then the parents' subtrees), within the prefab for
	/// a prefab's components.
	/// </summary>
	void FillReferences()
	{
		foreach (GameObject go in Subtree(root.transform).Concat(Subtree(prefabRoot.transform)))
		{
			Transform top = IsPrefab(go) ? prefabRoot.transform : root.transform;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c.GetType().Assembly == typeof(MenuController).Assembly)
				{
					FillFields(c, c, top);
				}
			}
		}
	}

	void FillFields(object target, Component owner, Transform top)
	{
		for (Type t = target.GetType(); t != null && t.Assembly == typeof(MenuController).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || field.IsDefined(typeof(HideInInspector))
					|| !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
				{
					continue;
				}
				object value = field.GetValue(target);
				Type type = field.FieldType;
				if (type == typeof(Texture2D[]) && value != null)
				{
					Texture2D[] textures = (Texture2D[])value;
					for (int i = 0; i < textures.Length; i++)
						if (textures[i] == null) textures[i] = Placeholder(field.Name + i);
				}
				else if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Assembly == typeof(MenuController).Assembly)
				{
					FillFields(value, owner, top);
					field.SetValue(target, value);
				}
				else if (value == null || (value is UnityEngine.Object o && o == null))
				{
					object found = FindReference(field.Name, type, owner, top);
					if (found != null)
					{
						field.SetValue(target, found);
					}
				}
			}
		}
	}

	object FindReference(string strField, Type type, Component owner, Transform top)
	{
		if (type == typeof(Texture2D) || type == typeof(Texture)) return Placeholder(strField);
		if (type == typeof(Sprite)) return new Sprite { name = strField, texture = Placeholder(strField) };
		if (type == typeof(AudioClip)) return new AudioClip { name = strField };
		if (type == typeof(Material)) return new Material(Shader.Find("Unlit/Texture")) { name = strField };
		if (type == typeof(GUIStyle)) return new GUIStyle();
		if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;

		List<GameObject> near = Nearest(owner.transform, top).ToList();
		GameObject named = near.FirstOrDefault(go => string.Equals(go.name, strField, StringComparison.OrdinalIgnoreCase));
		if (type == typeof(GameObject)) return named;
		if (named != null && named.GetComponent(type) != null) return named.GetComponent(type);
		if (typesByNameOnly.Any(t => t.IsAssignableFrom(type))) return null;
		return near.Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
	}

	/// <summary>The own object's subtree, then each parent's, up to top.</summary>
	static IEnumerable<GameObject> Nearest(Transform from, Transform top)
	{
		HashSet<GameObject> seen = new HashSet<GameObject>();
		for (Transform tr = from; tr != null; tr = tr == top ? null : tr.parent)
		{
			foreach (GameObject go in Subtree(tr))
			{
				if (seen.Add(go)) yield return go;
			}
		}
	}

	static List<GameObject> Subtree(Transform tr)
	{
		List<GameObject> list = new List<GameObject> { tr.gameObject };
		foreach (Transform child in tr)
		{
			list.AddRange(Subtree(child));
		}
		return list;
	}
}
