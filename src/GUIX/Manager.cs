using System.Collections.Generic;

using UnityEngine;

namespace GUIX
{
	/// <summary>
	/// This static class manages all added canvases.
	/// </summary>
	public static class Manager
	{
		/// <summary>
		/// IDs come from the pools below. They start at 1, only go up, and are never reused after a
		/// canvas or window is removed.
		/// </summary>
		private static Dictionary<int, Canvas> _canvasTable = new Dictionary<int, Canvas>();
		
		/// <summary>
		/// Drawn from index 0 upward, so the last entry is painted on top. MoveCanvasToFront
		/// targets the last index.
		/// </summary>
		private static List<Canvas> _openCanvasList = new List<Canvas>();
		
		private static List<Canvas> _pendingCloseCanvasList = new List<Canvas>();
		
		private static List<Canvas> _pendingOpenCanvasList = new List<Canvas>();
		
		private static int _canvasIDPool = 0;
		
		private static Dictionary<int, Window> _windowTable = new Dictionary<int, Window>();
		
		/// <summary>
		/// Index 0 is treated as the top window: OpenWindow inserts there, CloseTopWindow removes
		/// it, and WindowHitTest checks it first.
		/// </summary>
		private static List<Window> _openWindowList = new List<Window>();
		
		private static List<Window> _pendingCloseWindowList = new List<Window>();
		
		private static List<Window> _pendingOpenWindowList = new List<Window>();
		
		private static int _windowIDPool = 0;
		
		private static bool _guiEnabled = true;
		
		private static bool _canvasesEnabled = true;
		
		private static bool _windowsEnabled = true;
		
		// GUISkin used by this class.
		private static GUISkin _skin;
		
		/// <summary>
		/// Base GUISkin to be used with this class.
		/// </summary>
		/// <value>The skin.</value>
		public static GUISkin Skin
		{
			get
			{
				// Fetched lazily because GUI.skin can only be read while OnGUI is running.
				if(_skin == null)
					_skin = Utility.GetDefaultSkin();
				
				return _skin;
			}
			
			set
			{
				_skin = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether GUI is enabled.
		/// Setting the value to false would disable GUI for all canvases.
		/// </summary>
		/// <value><c>true</c> if GUI enabled; otherwise, <c>false</c>.</value>
		public static bool GUIEnabled
		{
			get
			{
				return _guiEnabled;
			}
			
			set
			{
				_guiEnabled = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether canvases are enabled.
		/// Setting the value to false would disable GUI for all canvases.
		/// </summary>
		/// <value><c>true</c> if canvases enabled; otherwise, <c>false</c>.</value>
		public static bool CanvasesEnabled
		{
			get
			{
				return _canvasesEnabled;
			}
			
			set
			{
				_canvasesEnabled = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether GUIX windows are enabled.
		/// Setting the value to false would disable GUI for all GUIX windows.
		/// </summary>
		/// <value><c>true</c> if GUIX windows enabled; otherwise, <c>false</c>.</value>
		public static bool WindowsEnabled
		{
			get
			{
				return _windowsEnabled;
			}
			
			set
			{
				_windowsEnabled = value;
			}
		}
		
		/// <summary>
		/// Draws all GUI (Canvases and Windows).
		/// This method must be called from OnGUI().
		/// </summary> 
		public static void DrawGUI()
		{
            // Outside the Windows or macOS editor, nothing is drawn unless V() passes. Otherwise
            // only the trial notice is shown.
            if (LK.V() || Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
				// When GUI is disabled globally, it is turned off once here and turned back on
				// after both passes. The inner methods skip their own toggling because _guiEnabled
				// is false.
				if(!_guiEnabled)
					GUI.enabled = false;

				DrawCanvases();
				DrawWindows();

				if(!_guiEnabled)
					GUI.enabled = true;
            }
            else
            {
			    DrawTrialNotification();
            }
		}
		
		/// <summary>
		/// Draws all canvases.
		/// This method must be called from OnGUI().
		/// </summary> 
		public static void DrawCanvases()
		{
            if (LK.V() || Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
				if(_guiEnabled && !_canvasesEnabled)
					GUI.enabled = false;

				// Drawing works on a copy, so a canvas can open or close canvases during Draw
				// without breaking the loop.
				Canvas[] _canvasArray = _openCanvasList.ToArray();

				foreach (Canvas CanvasItem in _canvasArray)
					CanvasItem.Draw();
				
				if(_guiEnabled && !_canvasesEnabled)
					GUI.enabled = true;
            }
            else
            {
                DrawTrialNotification();
            }
		}

		/// <summary>
		/// Opens the canvas.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param> 
		public static void OpenCanvas(int canvasID)
		{
			if(_canvasTable.ContainsKey(canvasID))
			{
				// The check stops the same canvas from being added, and drawn, twice.
				if(!_openCanvasList.Contains(_canvasTable[canvasID]))
					_openCanvasList.Add(_canvasTable[canvasID]);
			}
		}

		/// <summary>
		/// Closes the canvas.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param> 
		public static void CloseCanvas(int canvasID)
		{
			int _index = 0;
			
			foreach(Canvas _canvasItem in _openCanvasList)
			{
				if(_canvasItem.CanvasID == canvasID)
				{
					// The loop must stop right after RemoveAt. Changing the list while a foreach
					// is still running throws.
					_openCanvasList.RemoveAt(_index);
					break;
				}

				_index++; 
			}
		}

		/// <summary>
		/// Switchs the canvas : Closes all canvases, and opens specified canvas.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param> 
		public static void SwitchCanvas(int canvasID)
		{
			// The list is cleared even when the ID is unknown, which leaves no canvas open.
			_openCanvasList.Clear();
			
			if(_canvasTable.ContainsKey(canvasID))
			{
				_openCanvasList.Insert(0, _canvasTable[canvasID]);
			}
		}
		
		/// <summary>
		/// Moves the specified canvas forward in drawing order.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param>
		public static int MoveCanvasForward(int canvasID)
		{
			// An unopened canvas gives -1 here. MoveCanvasToPosition then rejects it and returns
			// -1.
			int _position = GetCanvasDrawOrderPosition(canvasID);
			
			return MoveCanvasToPosition(canvasID, _position + 1);
		}
		
		/// <summary>
		/// Moves the specified canvas back in drawing order.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param>
		public static int MoveCanvasBack(int canvasID)
		{
			int _position = GetCanvasDrawOrderPosition(canvasID);
			
			return MoveCanvasToPosition(canvasID, _position - 1);
		}
		
		/// <summary>
		/// Moves the specified canvas to front.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param>
		public static int MoveCanvasToFront(int canvasID)
		{
			return MoveCanvasToPosition(canvasID, _openCanvasList.Count - 1);
		}
		
		/// <summary>
		/// Moves the specified canvas to back.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param>
		public static int MoveCanvasToBack(int canvasID)
		{
			return MoveCanvasToPosition(canvasID, 0);
		}
		
		/// <summary>
		/// Moves the specified canvas to new position in drawing order.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param>
		/// <param name="newPositionIndex">New position index in drawing order.</param>
		public static int MoveCanvasToPosition(int canvasID, int newPositionIndex)
		{
			int _currentPositionIndex = GetCanvasDrawOrderPosition(canvasID);
			
			// Both indices must be valid positions in the open list. For example, with 3 open
			// canvases, moving to 3 or -1 returns -1 and nothing changes.
			if(_currentPositionIndex > -1 && _currentPositionIndex < _openCanvasList.Count 
			   && newPositionIndex > -1 && newPositionIndex < _openCanvasList.Count)
			{
				if(_currentPositionIndex == newPositionIndex)
				{
					return _currentPositionIndex;
				}
				else
				{
					Canvas _canvasItem = _openCanvasList[_currentPositionIndex];
					// Removing first and then inserting at newPositionIndex lands the canvas
					// exactly there, whichever direction it moves.
					_openCanvasList.RemoveAt(_currentPositionIndex);
					_openCanvasList.Insert(newPositionIndex, _canvasItem);
					
					return newPositionIndex;
				}
			}
			else
				return -1;
		}

		/// <summary>
		/// Gets the canvas draw order position.
		/// </summary>
		/// <returns>Draw order index. -1 if canvas not found.</returns>
		/// <param name="canvasID">Canvas ID.</param>
		public static int GetCanvasDrawOrderPosition(int canvasID)
		{
			int _index = 0;
			
			foreach(Canvas _canvasItem in _openCanvasList)
			{
				if(_canvasItem.CanvasID == canvasID)
				{
					return _index;
				}
				
				_index++; 
			}
			
			return -1;
		}

		/// <summary>
		/// Register the specified canvas.
		/// </summary>
		/// <param name="canvas">Canvas.</param>
		/// Adds the canvas to the canvas list.
		public static int RegisterCanvas(Canvas canvas)
		{
			// The ID is incremented before use, so the first canvas gets ID 1.
			_canvasIDPool++;
			_canvasTable.Add(_canvasIDPool, canvas);
			
			return _canvasIDPool;
		}

		/// <summary>
		/// Un-Registers the specified canvas.
		/// </summary>
		/// <param name="canvasID">Canvas ID.</param> 
		public static void UnRegisterCanvas(int canvasID)
		{
			if(_canvasTable.ContainsKey(canvasID))
			{
				// The canvas is closed before it is unregistered, so no open entry is left
				// pointing at a removed ID.
				if(_openCanvasList.Contains(_canvasTable[canvasID]))
					_openCanvasList.Remove(_canvasTable[canvasID]);
				
				_canvasTable.Remove(canvasID);
			}
		}
		
		/// <summary>
		/// Gets the canvases registered in this class.
		/// Canvases are automatically added / removed when created / destroyed.
		/// </summary>
		/// <returns>The canvas table.</returns>
		public static Dictionary<int, Canvas> GetCanvasTable()
		{
			// This returns the live dictionary, not a copy. Changing it changes the manager's own
			// state.
			return _canvasTable;
		}
		
		/// <summary>
		/// Draws all GUIX windows.
		/// This method must be called from OnGUI().
		/// </summary> 
		public static void DrawWindows()
		{
            if (LK.V() || Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
				if(_guiEnabled && !_windowsEnabled)
					GUI.enabled = false;
				
				// A copy is used for the same reason as in DrawCanvases.
				Window[] _windowArray = _openWindowList.ToArray();
				
				foreach (Window WindowItem in _windowArray)
					WindowItem.Draw();
				
				if(_guiEnabled && !_windowsEnabled)
					GUI.enabled = true;
            }
            else
            {
                DrawTrialNotification();
            }
		}
		
		/// <summary>
		/// Opens the window.
		/// </summary>
		/// <param name="windowID">Window ID.</param> 
		public static void OpenWindow(int windowID)
		{
			if(_windowTable.ContainsKey(windowID))
			{
				// Newly opened windows go to index 0, becoming the top window.
				if(!_openWindowList.Contains(_windowTable[windowID]))
					_openWindowList.Insert(0, _windowTable[windowID]);
			}
		}
		
		/// <summary>
		/// Toggles (opens / closes) a window.
		/// </summary>
		/// <param name="windowID">Window ID.</param> 
		public static void ToggleWindow(int windowID)
		{
            int _wCount = _openWindowList.Count;
			for(int i = 0; i < _wCount;
                i++)
			{
				if(_openWindowList[i].WindowID == windowID)
				{
					// Returning straight away keeps the cached count from running past the
					// shortened list.
					_openWindowList.RemoveAt(i);
					return;
				}
			}
			
			// If the window was not open, this looks it up by its own WindowID and opens it on
			// top. An unregistered ID does nothing.
			foreach(int key in _windowTable.Keys)
			{
				if(_windowTable[key].WindowID == windowID)
				{
					_openWindowList.Insert(0, _windowTable[key]);
					return;
				}
			}
		}
		
		/// <summary>
		/// Switches between windows.
		/// </summary>
		/// <param name="newWindowID">Window ID.</param> 
		public static void SwitchWindows(int newWindowID)
		{
			// The list is cleared first, so an unknown ID leaves no window open.
			_openWindowList.Clear();
			
			foreach(int key in _windowTable.Keys)
			{
				if(_windowTable[key].WindowID == newWindowID)
				{
					_openWindowList.Add(_windowTable[key]);
					return;
				}
			}
		}
		
		/// <summary>
		/// Closes all windows.
		/// </summary>
		public static void CloseAllWindows()
		{
			_openWindowList.Clear();
		}

		/// <summary>
		/// Closes the window.
		/// </summary>
		/// <param name="windowID">Window ID.</param> 
		public static void CloseWindow(int windowID)
		{
			int _index = 0;
			
			foreach(Window _window in _openWindowList)
			{
				if(_window.WindowID == windowID)
				{
					// Breaks right away for the same reason as in CloseCanvas.
					_openWindowList.RemoveAt(_index);
					break;
				}
				
				_index++; 
			}
		}
		
		/// <summary>
		/// Closes top window.
		/// </summary>
		public static void CloseTopWindow()
		{
			if(_openWindowList.Count > 0)
				_openWindowList.RemoveAt(0);
		}
		
		/// <summary>
		/// Perform a hit test on all open windows.
		/// </summary>
		/// <returns>Window ID if hit is detected, negative value (-1) otherwise.</returns>
		/// <param name="screenPos">Screen position.</param> 
		public static int WindowHitTest(Vector2 screenPos)
		{
			// Windows are checked from index 0, so where windows overlap, the top one wins.
			foreach(Window _window in _openWindowList)
			{
				if(_window.ScreenRect.Contains(screenPos))
					return _window.WindowID;
			}
			
			return -1;
		}
		
		/// <summary>
		/// Register the specified window.
		/// </summary>
		/// <param name="window">Window.</param>
		/// Adds the window to the window list.
		public static int RegisterWindow(Window window)
		{
			_windowIDPool++;
			_windowTable.Add(_windowIDPool, window);
			
			return _windowIDPool;
		}
		
		/// <summary>
		/// Un-Registers the specified window.
		/// </summary>
		/// <param name="windowID">Window ID.</param> 
		public static void UnRegisterWindow(int windowID)
		{
			if(_windowTable.ContainsKey(windowID))
			{
				if(_openWindowList.Contains(_windowTable[windowID]))
					_openWindowList.Remove(_windowTable[windowID]);
				
				_windowTable.Remove(windowID);
			}
		}
		
		/// <summary>
		/// Gets the windows registered in this class.
		/// Windows are automatically added / removed when created / destroyed.
		/// </summary>
		/// <returns>The window table.</returns>
		public static Dictionary<int, Window> GetWindowTable()
		{
			return _windowTable;
		}
		
		/// <summary>
		/// Activates GUI-eXtended.
		/// Required only if you modify the source code.
		/// </summary>
		public static void ActivateGUIX(string name, string email, string licenseType, string key)
		{
			// Trim throws if name, email or key is null.
			LK.Name = name.Trim();
			LK.Email = email.Trim();

			// The type match ignores case. Any other value leaves the current LK.Type unchanged.
			if(string.Compare(licenseType, "single", true,
                    System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				LK.Type = LK.LicenseType.Single;
			}
			else if(string.Compare(licenseType, "team", true,
                        System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				LK.Type = LK.LicenseType.Team;
			}

			LK.Key = key.Trim();
		}

		/// <summary>
		/// Draws the trial usage notification.
		/// </summary>
		internal static void DrawTrialNotification()
		{
			Color _guiColor = GUI.color;
			GUI.color = Color.black;
		
			// A fixed ID lets BringWindowToFront find this window. The 300x77 rectangle is centred
			// on screen, with offsets of half its width and height.
			GUI.Window(-100102, new Rect(Screen.width / 2f - 150, Screen.height / 2f - 38.5f, 300, 77), 
                        WndTrialNotification, "", Utility.GetDefaultSkin().box);
			GUI.BringWindowToFront(-100102);

			GUI.color = _guiColor;
		}

		/// <summary>
		/// Trial user notification window.
		/// </summary>
		/// <param name="windowID">Window ID.</param>
		private static void WndTrialNotification(int windowID)
		{
			Color _guiColor = GUI.color;
			GUI.color = Color.white;

			GUI.Label(new Rect(6, 3, 285, 70), 
                        "Trial Version Of GUI-eXtended. GUI Rendering In Built Games Is Disabled.\n\nPlease Run From Inside The Unity Editor To Preview Your GUI Until You Purchase A License.",
                        Utility.GetDefaultSkin().label);

			GUI.color = _guiColor;
		}
	}
}
