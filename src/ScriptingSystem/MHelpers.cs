/*
 * A grab bag of static script helpers. Most members fetch a native singleton (Engine_Get, MT_Get,
 * MC_Get, Editor_Get, CAPTURE_Get) on every call and then read or write one of its fields or call
 * one of its functions, so values reflect the live engine state. Shutdown and restart close the
 * engine window or shut it down, then exit the process. The rest is managed math: ARGB color
 * packing, sorting actors by distance, angle conversion, yaw and pitch from a direction, linear
 * interpolation, and random vectors from one shared Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
	public partial class MHelpers
    {
        public static float RealityBuildVersion { get { return 15; } }

		/// <summary>
		/// Packs into 0xAARRGGBB, with alpha in the top byte and blue in the lowest. Inputs are not
		/// masked, so each must be 0–255 or it spills into the next byte. Example: r=255, g=128,
		/// b=0, a=64 gives 0x40FF8000.
		/// </summary>
		public static uint ColorFromRGBA( int r, int g, int b, int a)
	    {
		    return (uint)(((((a<<8)|r)<<8)|g)<<8|b);
	    }

	    /// <summary>
	    /// Pulls red, green and blue out of bits 16–23, 8–15 and 0–7, drops the old alpha, and
	    /// repacks with a. Example: 0x40FF8000 with a=255 gives 0xFFFF8000.
	    /// </summary>
	    public static uint ColorSetAlpha(uint color, int a)
	    {
		    int r = ((int)color & 0x00ff0000) >> 16;
		    int g = ((int)color & 0x0000ff00) >> 8;
		    int b = ((int)color & 0x000000ff);
		
		    return ColorFromRGBA(r, g, b, a);
	    }

		public static uint FullBrightColor = 0xffffffff;

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ShouldRestartOnGameWin()
		{
			unsafe { return Engine_ShouldRestartOnGameWin(Engine_Get()); }
		}

        public static void ShouldConnectToHost([MarshalAs(UnmanagedType.U1)] bool bShouldConnectToHost)
		{
			unsafe { Engine_ShouldConnectToHost(Engine_Get(), bShouldConnectToHost); }
		}

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ShouldConnectToHost()
		{
			unsafe { return Engine_ShouldConnectToHost(Engine_Get()); }
		}

        /// <summary>
        /// Sorts the list in place, because the same list is passed as both the source and the
        /// destination.
        /// </summary>
        public static void SortActors(List<MActor> actors, MVector position, [MarshalAs(UnmanagedType.U1)] bool bAscendingOrder)
        {
            SortActorsEx(actors, actors, position, bAscendingOrder);
        }

        // Puts the actors into sorted by their distance to the position (sorted may be actors itself)
        private static void SortActorsEx(List<MActor> actors, List<MActor> sorted, MVector position, bool bAscendingOrder)
        {
            unsafe
            {
                Vector* p = position.m_vector;
                // Keys are squared distances; skipping the square root keeps the same order. An
                // actor 3 units away gets key 9 and one 1 unit away gets key 1, so ascending order
                // puts the second first.
                List<KeyValuePair<float, MActor>> byDistance = new List<KeyValuePair<float, MActor>>();
                foreach (MActor actor in actors)
                {
                    Vector* l = &actor.m_actor->Location;
                    float dx = l->x - p->x, dy = l->y - p->y, dz = l->z - p->z;
                    byDistance.Add(new KeyValuePair<float, MActor>(dx * dx + dy * dy + dz * dz, actor));
                }
                // OrderBy and OrderByDescending are stable, so actors at equal distance keep their
                // input order. An empty list gives an empty result.
                IEnumerable<KeyValuePair<float, MActor>> byOrder = bAscendingOrder ? byDistance.OrderBy(d => d.Key) : byDistance.OrderByDescending(d => d.Key);
                MActor[] order = byOrder.Select(d => d.Value).ToArray();
                // byDistance already holds every actor before this Clear, so clearing sorted loses
                // nothing even when it is the actors list itself.
                sorted.Clear();
                sorted.AddRange(order);
            }
        }

		public static MMatrix IdentityMatrix = new MMatrix();
        public static MVector NullVector = new MVector();
		public static MVector VectorRight = new MVector(1,0,0);
		public static MVector VectorLeft = new MVector(-1,0,0);
		public static MVector VectorUp = new MVector(0,1,0);
		public static MVector VectorDown = new MVector(0,-1,0);
		public static MVector VectorForward = new MVector(0,0,1);
		public static MVector VectorBack = new MVector(0,0,-1);

		public static void ShowChat()
		{
			unsafe
			{
				CON_ShowChat(MT_Get());
			}
		}

		public static void ShowTeamChat( int Team )
		{
			unsafe
			{
				CON_ShowTeamChat( MT_Get(), Team );
			}
		}

		public static void EnableFramerateCap( float MaxFramesPerSecond )
		{
			unsafe
			{
				Engine_EnableFramerateCap(Engine_Get(),MaxFramesPerSecond);
			}
		}

		public static void DisableFramerateCap()
		{
			unsafe
			{
				Engine_DisableFramerateCap(Engine_Get());
			}
		}

		public static void ShowTeamChatNoSend()
		{
			unsafe
			{
				ConsoleTEXT_ShowTeamChatNoSend( &MT_Get()->console );
			}
		}

		public static void HideChat()
		{
			unsafe
			{
				CON_HideChat(MT_Get());
			}
		}

		public static void RenderConsole()
		{
			unsafe
			{
				ConsoleTEXT_Render( &MT_Get()->console, MC_Get() );
			}
		}

		public static void HideConsole()
		{
			unsafe
			{
				ConsoleTEXT_HideConsole( &(MT_Get()->console) );
			}
		}

		public static void ClearConsole()
		{
			unsafe
			{
				ConsoleTEXT_Clear( &(MT_Get()->console) );
			}
		}

		/// <summary>
		/// Computed in double, and lerpVal is not clamped. 0 gives float1 and 1 gives float2; 0.25
		/// between 10 and 20 gives 12.5. Values outside 0..1 extrapolate.
		/// </summary>
		public static float Lerp( float float1, float float2, float lerpVal )
		{
			return (float)((1.0 - lerpVal) * float1 + float2 * (double)lerpVal);
		}

		[System.Runtime.InteropServices.DllImport("Kernel32")]
		private static extern void Sleep(uint dwMilliseconds);
		public static void sleep(int Milliseconds)
		{
			System.Threading.Thread.Sleep(Milliseconds);
		}

		/// <summary>
		/// Hands the camera's native pointer to Engine_UpdateAndRender. A null camera throws
		/// NullReferenceException when m_camera is read.
		/// </summary>
		public static void UpdateEngine( MCamera camera )
        {
            unsafe
            {
                Engine_UpdateAndRender(Engine_Get(), camera.m_camera);
            }
        }
        
        public static float DeltaTime
        {
            get { unsafe { return MT_Get()->deltaTime; } }
        }

        /// <summary>
        /// Reads and writes the nonSlomoDeltaTime field directly, whereas DeltaTime only reads
        /// deltaTime. SpeedScale goes through the SLOMO functions instead of a field.
        /// </summary>
        public static float UnscaledDeltaTime
        {
            get { unsafe { return MT_Get()->nonSlomoDeltaTime; } }
            set { unsafe { MT_Get()->nonSlomoDeltaTime = value; } }
        }

        public static float SpeedScale
        {
            get { unsafe { return SLOMO_GetSpeedScale(MT_Get()); } }
            set { unsafe { SLOMO_SetSpeedScale(MT_Get(), value); } }
        }

        public static float PlaybackTime
        {
            get { unsafe { return CAPTURE_Get()->playTime; } }
        }

        /// <summary>
        /// The native flag is a byte: the getter treats any nonzero value as true, and the setter
        /// writes 1 or 0. ShowStats and IsGameApp read their bytes the same way.
        /// </summary>
        public static bool IsLoadingMap
        {
			[return: MarshalAs(UnmanagedType.U1)]
            get { unsafe { return MT_Get()->bIsLoadingMap != 0; } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { MT_Get()->bIsLoadingMap = (byte)(value ? 1 : 0); } }
        }

		public static void PrintStats()
		{
			unsafe
			{
				MT_PrintStats(MT_Get(), MC_Get());
			}
		}

        public static float GetAbsoluteSeconds()
        {
            return GetGSeconds();
        }

		[return: MarshalAs(UnmanagedType.U1)]
        public static bool IsChatLineVisible()
		{
			unsafe
			{
				return ConsoleTEXT_IsChatLineVisible( &(MT_Get()->console) );
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public static bool IsConsoleVisible()
		{
			unsafe
			{
				return ConsoleTEXT_IsConsoleVisible( &(MT_Get()->console) );
			}
		}

        public static bool EditorMode
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return Editor_IsEditorMode(Editor_Get()); } }
			[param: MarshalAs(UnmanagedType.U1)]
			set { unsafe { Editor_EnableEditorMode(Editor_Get(), value); } }
        }

		/// <summary>
		/// SendMessageA returns only after the engine window has handled the close command. The
		/// process then exits with code 0 either way.
		/// </summary>
		public static void ShutdownApp()
		{
			unsafe
			{
				Winuser.SendMessageA(Engine_Get()->hWnd, Winuser.WM_SYSCOMMAND, Winuser.SC_CLOSE, 0);
			}
            System.Environment.Exit(0);
		}
		
		public static void RestartApp()
		{
			unsafe
			{
                // The restart flag is set before either shutdown path runs. A dedicated engine is
                // stopped through MT_Shutdown instead of the window close message. Both paths end
                // with exit code 0.
                Engine_EnableRestart( Engine_Get(), true );

                if (!Engine_IsDedicated(Engine_Get()))
                    Winuser.SendMessageA(Engine_Get()->hWnd, Winuser.WM_SYSCOMMAND, Winuser.SC_CLOSE, 0);
                else
                    MT_Shutdown(MT_Get());
			}
            System.Environment.Exit(0); 
		}

        public static bool ShowStats
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { unsafe { return MT_Get()->showStats != 0; } }
            [param: MarshalAs(UnmanagedType.U1)]
            set { unsafe { MT_Get()->showStats = (byte)(value ? 1 : 0); } }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsGameApp()
        {
            unsafe { return MT_Get()->gameApp != 0; }
        }

        public static void SetCursorVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
            unsafe { MC_SetCursorVisible(MT_Get(), visible); }
        }

        public static void SetCursorDrawn([MarshalAs(UnmanagedType.U1)] bool cursorDrawn)
        {
            unsafe { MC_SetCursorDrawn(MT_Get(), cursorDrawn); }
        }

        public static bool CursorVisible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { unsafe { return MC_GetCursorVisible(MT_Get()); } }
            [param: MarshalAs(UnmanagedType.U1)]
            set { unsafe { MC_SetCursorVisible(MT_Get(), value); } }
        }

		[return: MarshalAs(UnmanagedType.U1)]
        public static bool HasAnyGUIopen()
		{
			unsafe
			{
				return MC_HasAnyGUIopen(MT_Get());
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public static bool IsPlayback()
		{
            unsafe
            {
                return CAPTURE_Get()->state.playback != 0;
            }
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public static bool IsRecording()
		{
            unsafe
            {
                // CAPTURE_GetIsRecording returns a pointer, and the flag it points to is read at
                // call time.
                return *CAPTURE_GetIsRecording() != 0;
            }
		}

		public static float Deg2Rad(float degrees)
		{
			return (float)(degrees * Math.PI / 180);
		}

		public static float Rad2Deg(float radians)
		{
			return (float)(radians * 180 / Math.PI);
		}

		/// <summary>
		/// Yaw in degrees is atan2(z, -x) minus 90. (0,0,1) gives 90-90 = 0, (1,0,0) gives 180-90 =
		/// 90, and (-1,0,0) gives 0-90 = -90. y is ignored, so results lie in (-270, 90].
		/// </summary>
		public static float GetYawFromDir(MVector dir)
		{
			unsafe
			{
				Vector* _dir = dir.m_vector;
				return (float)(Math.Atan2(_dir->z, -_dir->x) * 180.0 / Math.PI -90.0);
			}
		}

		/// <summary>
		/// The dot product with (0,-1,0) is -y, so this is 90 minus the angle between dir and
		/// straight down. dir must be unit length: (0,0,1) gives 0, (0,1,0) gives -90 and (0,-1,0)
		/// gives 90. A |y| above 1 makes Acos return NaN.
		/// </summary>
		public static float GetPitchFromDir(MVector dir) 
	    {
			unsafe
			{
				Vector* _dir = dir.m_vector;
				return (float)(-(Math.Acos((_dir->x * 0 - _dir->y * 1 + _dir->z * 0))*180.0/Math.PI-90.0));
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public static bool IsDedicated()
		{
			unsafe
			{
				return Engine_IsDedicated(Engine_Get());
			}
		}

		public static Random random = new Random();

		/// <summary>
		/// Each component is uniform in [-1, 1). The vector is not normalized, so its length can
		/// reach about 1.73.
		/// </summary>
		public static MVector RandomVector
		{
			get
			{
				return new MVector((float)(random.NextDouble()*2-1),
							(float)(random.NextDouble()*2-1),
							(float)(random.NextDouble()*2-1));
			}
		}

		/// <summary>
		/// Each component is uniform in [-scale, scale) for its own axis; a scale of 0 pins that
		/// axis to 0.
		/// </summary>
		public static MVector GetRandomVector(float xScale, float yScale, float zScale)
		{
			return new MVector( (float)((random.NextDouble()*2-1) * xScale),
				(float)((random.NextDouble()*2-1) * yScale),
				(float)((random.NextDouble()*2-1) * zScale));
		}
    }
}
