/*
 * Lists Plex media by running the Plex Media Scanner executable and turning its text output into a
 * tree of PlexItem nodes. OpenPlex starts a worker thread that runs OpenPlexThreaded. On the first
 * root request, that method reads the section list, fetches each section's tree output and parses
 * it with the recursive TreePlexHierarchy, then caches the result in mainPlexObjects. Later
 * requests only copy the cached sections or an item's children into plexObjects. The worker sets
 * bPlexOpened, and Update turns that flag into the OnPlexMediaRefreshEnded callback on the thread
 * that calls it, after which callers read the list through GetPlexResults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public class PlexBrowser
{
	/// <summary>
	/// Node of the media tree; sections come from the scanner's list output, and everything below
	/// them comes from its tree output.
	/// </summary>
	public class PlexItem
	{
		/// <summary>
		/// Column of the '*' in the tree line the node came from; it is 0 for lines that begin with
		/// '*', and sections leave it unset.
		/// </summary>
		public int iStarIndex;

		public string strName;

		/// <summary>
		/// For sections this holds the raw list line, so a path passed to OpenPlexPath must match
		/// it exactly; tree nodes store their parsed name here too.
		/// </summary>
		public string strFullName;

		public int iSectionNumber;

		/// <summary>
		/// -1 for sections, 0 for tree nodes.
		/// </summary>
		public int iItemNumber;

		/// <summary>
		/// True once a Part line was found beneath the node in the tree output; strFilePath then
		/// holds the text after "Part:".
		/// </summary>
		public bool bIsFile;

		public string strFilePath;

		/// <summary>
		/// Null for sections, so BackAction from a section returns to the root listing.
		/// </summary>
		public PlexItem parent;

		public List<PlexItem> childs = new List<PlexItem>();

		public PlexItem(string _strName, string _strFullPath, int _iSectionNumber, int _iItemNumber)
		{
			strName = _strName;
			strFullName = _strFullPath;
			iSectionNumber = _iSectionNumber;
			iItemNumber = _iItemNumber;
		}
	}

	public delegate void PlexMediaRefreshEnded();

	private List<string> plexPaths;

	/// <summary>
	/// Item last passed to OpenPlex; BackAction reopens its parent.
	/// </summary>
	private PlexItem currentPlexItem;

	public PlexMediaRefreshEnded OnPlexMediaRefreshEnded;

	/// <summary>
	/// Listing for the current level: OpenPlex clears it, the worker fills it, and GetPlexResults
	/// hands out this same list.
	/// </summary>
	private List<PlexItem> plexObjects = new List<PlexItem>();

	/// <summary>
	/// Sections with their parsed trees, filled once after the first full scan and reused by every
	/// later root request.
	/// </summary>
	private List<PlexItem> mainPlexObjects = new List<PlexItem>();

	private LanBrowser lanBrowser;

	private bool bIsReady;

	/// <summary>
	/// Fraction of sections whose tree output has been read; set to 1 when all have been read.
	/// </summary>
	public float fLoadingProgress;

	/// <summary>
	/// Fraction of lines consumed in the tree being parsed.
	/// </summary>
	public float fScanningProgress;

	public float iCurrentScanDirProgress;

	/// <summary>
	/// Set by the worker thread when a listing is ready, and cleared by Update after it raises the
	/// callback.
	/// </summary>
	private bool bPlexOpened;

	/// <summary>
	/// The last scan's thread; no new OpenPlex starts while it runs, as the scan fills the shared lists.
	/// </summary>
	private Thread scanThread;

	private int iFunctionCalled;

	private bool bPlexExistChecked;

	public void Start(LanBrowser _lanBrowser)
	{
		lanBrowser = _lanBrowser;
		plexPaths = new List<string>();
	}

	/// <summary>
	/// Runs the scanner with the given arguments and returns its standard output as lines, or an
	/// empty list when the executable is in neither Program Files folder.
	/// </summary>
	private List<string> OpenProcess(string strArg)
	{
		List<string> list = new List<string>();
		string text = '"' + Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Plex\\Plex Media Server\\Plex Media Scanner.exe\"";
		// The path carries quotes for the command line, so they are cut off before each existence
		// check; if the file is missing, the other Program Files folder is tried.
		if (!File.Exists(text.Substring(1, text.Length - 2)))
		{
			if (text.Contains("(x86)"))
			{
				text = text.Replace("Program Files (x86)", "Program Files");
			}
			else
			{
				text = text.Replace("Program Files", "Program Files (x86)");
			}
			if (!File.Exists(text.Substring(1, text.Length - 2)))
			{
				return list;
			}
		}
		ProcessStartInfo startInfo = new ProcessStartInfo(text, strArg)
		{
			CreateNoWindow = true,
			WindowStyle = ProcessWindowStyle.Hidden,
			UseShellExecute = false,
			RedirectStandardOutput = true
		};
		Process process = Process.Start(startInfo);
		process.PriorityClass = ProcessPriorityClass.AboveNormal;
		// All output is read before WaitForExit, so the scanner cannot stall on a full output
		// pipe.
		using (StreamReader streamReader = process.StandardOutput)
		{
			string text2 = streamReader.ReadToEnd();
			list.AddRange(text2.Split('\n'));
			// Output ending in a newline leaves an empty last piece; Remove takes out the first
			// entry equal to that last piece.
			list.Remove(list[list.Count - 1]);
		}
		process.WaitForExit();
		process.Dispose();
		return list;
	}

	/// <summary>
	/// Runs on the scan thread. With a non-null item, or with a filled cache, it only copies nodes
	/// into plexObjects; otherwise it builds the whole tree from the scanner.
	/// </summary>
	private void OpenPlexThreaded(PlexItem item)
	{
		string strArg = string.Empty;
		if (item == null)
		{
			strArg = "--list";
			if (mainPlexObjects.Count != 0)
			{
				plexObjects.AddRange(mainPlexObjects.ToArray());
				bPlexOpened = true;
				return;
			}
		}
		else
		{
			plexObjects.AddRange(item.childs.ToArray());
			bPlexOpened = true;
			return;
		}
		List<string> list = OpenProcess(strArg);
		// An empty list means the scanner was not found or printed nothing; the callback is then
		// raised directly on this thread.
		if (list.Count == 0)
		{
			UnityEngine.Debug.LogError("PLEX IS NOT INSTALLED!");
			bPlexOpened = true;
			OnPlexMediaRefreshEnded();
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			// List lines hold a number, a colon, one more character and then the name: for "3:
			// Movies", num is 1, the section number is 3 and strName is "Movies".
			int num = list[i].IndexOf(':');
			string strFullPath = list[i].Substring(num + 2, list[i].Length - num - 2);
			int num2 = Convert.ToInt32(list[i].Substring(0, num));
			int iSectionNumber;
			int iItemNumber;
			if (item != null)
			{
				iSectionNumber = item.iSectionNumber;
				iItemNumber = num2;
			}
			else
			{
				iSectionNumber = num2;
				iItemNumber = -1;
			}
			PlexItem plexItem = new PlexItem(strFullPath, list[i], iSectionNumber, iItemNumber);
			plexItem.bIsFile = false;
			plexItem.parent = item;
			plexObjects.Add(plexItem);
		}
		// All tree outputs are fetched first and parsed afterwards, so fLoadingProgress covers
		// only the scanner runs.
		List<string>[] array = new List<string>[plexObjects.Count];
		for (int j = 0; j < plexObjects.Count; j++)
		{
			List<string> value = OpenProcess("--tree --section " + plexObjects[j].iSectionNumber);
			array[j] = value;
			fLoadingProgress = (float)j / (float)plexObjects.Count;
		}
		fLoadingProgress = 1f;
		for (int k = 0; k < plexObjects.Count; k++)
		{
			int iCurrIndex = 0;
			List<string> strTree = array[k];
			iCurrentScanDirProgress = (float)k / (float)plexObjects.Count;
			// The index is shared by reference with every recursive call, so this loop repeats
			// until those calls have walked the section's lines.
			while (iCurrIndex < strTree.Count)
			{
				TreePlexHierarchy(plexObjects[k], strTree, ref iCurrIndex, 0);
			}
		}
		// The cache is filled only after a full scan, so the early returns above serve later root
		// requests from this copy.
		mainPlexObjects.AddRange(plexObjects.ToArray());
		bPlexOpened = true;
		bIsReady = true;
	}

	/// <summary>
	/// Recursive parser for one section's tree output. It reads from iCurrIndex and hangs nodes
	/// under parent. It returns the Part line that closes the current node, or an empty string.
	/// iParentStarIndex is the '*' column of the enclosing level.
	/// </summary>
	private string TreePlexHierarchy(PlexItem parent, List<string> strTree, ref int iCurrIndex, int iParentStarIndex)
	{
		fScanningProgress = (float)iCurrIndex / (float)strTree.Count;
		iFunctionCalled++;
		// The tree's last line may be a folder, poster or art line, with nothing after it to read.
		if (iCurrIndex >= strTree.Count)
		{
			return string.Empty;
		}
		// A line beginning with '*' becomes a node at column 0; its name is the text after the
		// '*', without the line's last character.
		if (strTree[iCurrIndex][0] == '*')
		{
			string text = strTree[iCurrIndex];
			text = text.Substring(text.IndexOf("*") + 1, text.Length - text.IndexOf("*") - 1 - 1);
			PlexItem plexItem = new PlexItem(text, text, 0, 0)
			{
				iStarIndex = 0,
				parent = parent
			};
			parent.childs.Add(plexItem);
			iCurrIndex++;
			// The recursion returns a Part line if the node has one, and that marks the node as a
			// file.
			string text2 = TreePlexHierarchy(plexItem, strTree, ref iCurrIndex, 0);
			if (text2 != string.Empty)
			{
				plexItem.bIsFile = true;
				string text3 = text2;
				// Skips "Part:" and the character after it and drops the last character: "Part:
				// x.mkv;" gives "x.mkv".
				text3 = text3.Substring(text3.IndexOf("Part:") + 6, text3.Length - text3.IndexOf("Part:") - 6 - 1);
				plexItem.strFilePath = text3;
			}
			else
			{
				plexItem.bIsFile = false;
			}
		}
		else
		{
			string text4 = strTree[iCurrIndex];
			iCurrIndex++;
			int num = text4.IndexOf("*");
			// Lines whose '*' is at or right of the enclosing column belong to this level; other
			// lines are handed back to a caller below.
			if (num >= iParentStarIndex)
			{
				// Poster, art and subtitle lines make no node; parsing goes on with the same
				// parent, using this line's column as the new limit.
				if (text4.Contains("Poster:") || text4.Contains("Art:") || text4.Contains("Subtitles:"))
				{
					return TreePlexHierarchy(parent, strTree, ref iCurrIndex, num);
				}
				if (text4.Contains("Part:"))
				{
					// A Part line ends the node: following lines whose '*' is at or right of its
					// column are skipped, and the line is returned so the caller marks its node as
					// a file.
					while (iCurrIndex < strTree.Count)
					{
						string text5 = strTree[iCurrIndex];
						if (text5.IndexOf("*") < num)
						{
							break;
						}
						iCurrIndex++;
					}
					return text4;
				}
				string text6 = text4;
				text6 = text6.Substring(text6.IndexOf("*") + 1, text6.Length - text6.IndexOf("*") - 1 - 1);
				PlexItem plexItem2 = new PlexItem(text6, text6, 0, 0)
				{
					iStarIndex = num,
					parent = parent
				};
				parent.childs.Add(plexItem2);
				// Children are read with this node's column as the limit.
				string text7 = TreePlexHierarchy(plexItem2, strTree, ref iCurrIndex, num);
				if (text7 != string.Empty)
				{
					plexItem2.bIsFile = true;
					string text8 = text7;
					text8 = text8.Substring(text8.IndexOf("Part:") + 6, text8.Length - text8.IndexOf("Part:") - 6 - 1);
					plexItem2.strFilePath = text8;
					// Trailing poster, art and subtitle lines are skipped; a next line with its
					// '*' at the same column is a sibling and is parsed under the same parent.
					while (iCurrIndex < strTree.Count)
					{
						string text9 = strTree[iCurrIndex];
						if (!text9.Contains("Poster:") && !text9.Contains("Art:") && !text9.Contains("Subtitles:"))
						{
							break;
						}
						iCurrIndex++;
					}
					if (iCurrIndex < strTree.Count && strTree[iCurrIndex].IndexOf("*") == num)
					{
						TreePlexHierarchy(plexItem2.parent, strTree, ref iCurrIndex, num);
					}
				}
				else
				{
					// No Part line was found below, so the node is a folder; the same sibling
					// handling follows.
					plexItem2.bIsFile = false;
					while (iCurrIndex < strTree.Count)
					{
						string text10 = strTree[iCurrIndex];
						if (!text10.Contains("Poster:") && !text10.Contains("Art:") && !text10.Contains("Subtitles:"))
						{
							break;
						}
						iCurrIndex++;
					}
					if (iCurrIndex < strTree.Count && strTree[iCurrIndex].IndexOf("*") == num)
					{
						TreePlexHierarchy(plexItem2.parent, strTree, ref iCurrIndex, num);
					}
				}
				return string.Empty;
			}
			// The line belongs to an outer level, so the index steps back for a caller to read it.
			iCurrIndex--;
			return string.Empty;
		}
		return string.Empty;
	}

	private void OpenPlex(PlexItem item)
	{
		// A listing starts only when no earlier result awaits Update and no scan thread is alive;
		// calls made in the meantime do nothing.
		if (!bPlexOpened && (scanThread == null || !scanThread.IsAlive))
		{
			bPlexOpened = false;
			string text = '"' + Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Plex\\Plex Media Server\\Plex Media Scanner.exe\"";
			if (!File.Exists(text.Substring(1, text.Length - 2)))
			{
				if (text.Contains("(x86)"))
				{
					text = text.Replace("Program Files (x86)", "Program Files");
				}
				else
				{
					text = text.Replace("Program Files", "Program Files (x86)");
				}
				if (!File.Exists(text.Substring(1, text.Length - 2)))
				{
					// Without the scanner, the callback is raised directly on the calling thread.
					UnityEngine.Debug.LogError("PLEX IS NOT INSTALLED!");
					bPlexOpened = true;
					OnPlexMediaRefreshEnded();
					return;
				}
			}
			currentPlexItem = item;
			// Cleared before the thread starts, so the worker fills an empty list.
			plexObjects.Clear();
			scanThread = new Thread(delegate()
			{
				OpenPlexThreaded(item);
			});
			scanThread.Start();
		}
	}

	public void BackAction()
	{
		// For a section the parent is null, which lists the root.
		if (currentPlexItem != null)
		{
			OpenPlex(currentPlexItem.parent);
		}
	}

	/// <summary>
	/// Walks up the parent chain and returns the first ancestor whose strFullName equals strPath,
	/// or null at the root; the child itself is not compared.
	/// </summary>
	private PlexItem CheckFindParent(PlexItem child, string strPath)
	{
		if (child.parent == null)
		{
			return null;
		}
		if (child.parent.strFullName == strPath)
		{
			return child.parent;
		}
		return CheckFindParent(child.parent, strPath);
	}

	public List<PlexItem> GetPlexResults()
	{
		return plexObjects;
	}

	/// <summary>
	/// An empty path lists the root. Otherwise the first entry in the current listing that matches
	/// the path, itself or through an ancestor, is opened; with no match nothing happens.
	/// </summary>
	public void OpenPlexPath(string strPath)
	{
		if (strPath == string.Empty)
		{
			OpenPlex(null);
		}
		else
		{
			for (int i = 0; i < plexObjects.Count; i++)
			{
				if (plexObjects[i].strFullName.Equals(strPath))
				{
					OpenPlex(plexObjects[i]);
					break;
				}
				PlexItem plexItem = CheckFindParent(plexObjects[i], strPath);
				if (plexItem != null)
				{
					OpenPlex(plexItem);
					break;
				}
			}
		}
	}

	public void Update()
	{
		// The flag is set by the worker, so the callback runs here on the thread that calls
		// Update.
		if (bPlexOpened)
		{
			UnityEngine.Debug.LogError("Plex Browser ended!");
			bPlexOpened = false;
			OnPlexMediaRefreshEnded();
		}
	}
}
