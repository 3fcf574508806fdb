/*
 * Drives a uteRuntimeBuilder on the same GameObject from keyboard, mouse and an immediate-mode
 * GUI. Start caches the builder and a list of its categories. Each frame Update first decides
 * whether the builder may take mouse input, blocking it while the middle mouse button or left Alt
 * is held or while the pointer is over the bottom button strip. It then maps single key presses to
 * rotation, build modes, mass-build height, map save/load/delete, batching and placement. OnGUI
 * draws a tile shop for two street categories plus a row of bottom buttons.
 */
using Ultimate_BuilderEditor.Grid_Core;
using System.Collections.Generic;
using UnityEngine;
using uteLib.Core;

public class BuildingRuntimeExample : MonoBehaviour {
	uteRuntimeBuilder runtimeBuilder;
	private List<uteRuntimeBuilder.Category> allCategories = new List<uteRuntimeBuilder.Category>();
	bool isShow;

	GUISkin skin;
	void Start () {
        isShow = false;
		middleClickDetected = false;
		cameraActionDetected = false;
		skin =(GUISkin)Resources.Load("uteForEditor/uteUI");
        // The builder must sit on this same GameObject; every later call goes through this
        // reference.
        runtimeBuilder = gameObject.GetComponent<uteRuntimeBuilder>();
		// track catagories
		List<string> listOfCategoryNames = runtimeBuilder.GetListOfCategoryNames();
		// The category list is filled once here, and OnGUI only reads this snapshot.
		for (int idx = 0; idx < listOfCategoryNames.Count; idx++) {
			allCategories.Add(runtimeBuilder.GetCategoryByCategoryName (listOfCategoryNames[idx]));
		}
	}

	/// <summary>
	/// These flags keep the held state between frames, because GetMouseButtonDown and GetKeyDown
	/// are true only on the frame the press happens.
	/// </summary>
	private bool middleClickDetected;
	private bool cameraActionDetected;
	void Update () {
		
		if(Input.GetMouseButtonDown(2)) {
			middleClickDetected = true;
		}
		if(Input.GetMouseButtonUp(2)) {
			middleClickDetected = false;
		}
		if(Input.GetKeyDown(KeyCode.LeftAlt)) {
			cameraActionDetected = true;
		}
		if(Input.GetKeyUp(KeyCode.LeftAlt)) {
			cameraActionDetected = false;
		}
		// While either flag is set, build input is off and the rest of Update is skipped, so no
		// key shortcut acts during a camera move.
		if (middleClickDetected || cameraActionDetected) {
            runtimeBuilder.DisableMouseInputForBuild();
            return;
        } else {
            runtimeBuilder.EnableMouseInputForBuild();
        }
		// Input.mousePosition counts y from the bottom, so this 70-pixel band is the strip of
		// OnGUI buttons drawn at Screen.height - 70; clicks there do not reach the builder.
		if(Input.mousePosition.y < 70f) {
			runtimeBuilder.DisableMouseInputForBuild();
		} else {
			runtimeBuilder.EnableMouseInputForBuild();
		}
		if(Input.GetKeyDown(KeyCode.LeftAlt)) {
			runtimeBuilder.DisableMouseInputForBuild();
		}
		// On the frame Alt is released, input is turned back on and the frame ends without
		// handling other keys.
		if(Input.GetKeyUp(KeyCode.LeftAlt)) {
			runtimeBuilder.EnableMouseInputForBuild();
            return;
        }

		// Each shortcut returns after acting, so if several keys go down in one frame only the
		// first in this order is handled.
		if(Input.GetKeyDown(KeyCode.O)) {
			runtimeBuilder.RotateCurrentTileLeft();
			return;
		}		
		if(Input.GetKeyDown(KeyCode.P)) {
			runtimeBuilder.RotateCurrentTileRight();
			return;
		}		
		if(Input.GetKeyDown(KeyCode.K)) {
			runtimeBuilder.RotateCurrentTileUp();
			return;
		}		
		if(Input.GetKeyDown(KeyCode.L)) {
			runtimeBuilder.RotateCurrentTileDown();
			return;
		}		
		if(Input.GetKeyDown(KeyCode.J)) {
			runtimeBuilder.RotateCurrentTileFlip();
			return;
		}		
		

		// Destroy is attempted only when something is selected; the second log runs when
		// DestroyCurrentSelectedObject returns false.
		if(Input.GetKeyDown(KeyCode.Space)) {
			if(runtimeBuilder.GetCurrentSelectedObject()) {
				if(runtimeBuilder.DestroyCurrentSelectedObject()) {
					Debug.Log("Object Destroyed");
				} else {
					Debug.Log("No Object Selected");
				}
			}
		} else if(Input.GetKeyDown(KeyCode.Alpha1)) {
			runtimeBuilder.SetBuildMode(uteRuntimeBuilder.BuildMode.Normal);
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha2)) {
			runtimeBuilder.SetBuildMode(uteRuntimeBuilder.BuildMode.Continuous);
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha3)) {
			runtimeBuilder.SetBuildMode(uteRuntimeBuilder.BuildMode.Mass);
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha4)) {
			runtimeBuilder.MassBuildHeightDown();
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha5)) {
			runtimeBuilder.MassBuildHeightUp();
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha6)) {
			runtimeBuilder.MassBuildResetHeight();
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha7)) {
			runtimeBuilder.MassBuildCancel();
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha9)) {
			// Save, load and delete all use the same fixed map name "test1".
			runtimeBuilder.SaveMap("test1");
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha8)) {
			runtimeBuilder.LoadMap("test1", false);
			return;
		} else if(Input.GetKeyDown(KeyCode.Alpha0)) {
			runtimeBuilder.DeleteMap("test1");
			return;
		} else if(Input.GetKeyDown(KeyCode.B)) {
			runtimeBuilder.Batch(false, false);
			return;
		} else if(Input.GetKeyDown(KeyCode.V)) {
			runtimeBuilder.UnBatch();
			return;
		} else if(Input.GetKeyDown(KeyCode.H)) {
			// This places the current tile at x and z from 0 to 9 with y = 1, giving 100 placement
			// calls in one frame.
			for(int idx = 0; idx < 10; idx++) {
				for(int idx2 = 0; idx2 < 10; idx2++) {
					runtimeBuilder.PlaceCurrentTileAtPosition(new Vector3(idx, 1, idx2));
				}
			}
			return;
		} else if(Input.GetKeyDown(KeyCode.F)) {
			runtimeBuilder.PlaceCurrentTileAtCurrentPosition();
			return;
		}
	}	
	void OnGUI() {
		GUI.skin = skin;
		if(isShow) {
			int idxCol = 0;
			int idxRow = 0;
			int idxY = 0;
			GUI.Box(new Rect(0, 80, 1050, 750), "Tiles");
			for (int idx = 0; idx < allCategories.Count; idx++) {
				if(allCategories[idx].name.Equals("Street") || allCategories[idx].name.Equals("Street_dynamic")) {
					for (int idx2 = 0; idx2 < allCategories[idx].allTiles.Count; idx2++) {
						uteRuntimeBuilder.Tile tile = allCategories[idx].allTiles[idx2];
						GUI.Box(new Rect(10 + idxCol * 125, 100 + idxRow * 175 + idxY , 120, 175), tile.name);
						// The BUY button sits at y 240, just under the 110-pixel preview drawn
						// from y 125, inside the 175-pixel tile box; choosing a tile sets it on
						// the builder and closes the panel.
						if (GUI.Button(new Rect(10 + idxCol * 125, 240 + idxRow * 175 + idxY, 120, 30), "BUY"))
						{
							runtimeBuilder.SetCurrentTile(tile.mainObject);
							isShow = false;
						}
						GUI.DrawTexture(new Rect(15 + idxCol * 125, 125 + idxRow * 175 + idxY, 110, 110), tile.preview);
						idxCol++;
						if (idxCol == 8)
						{
							idxCol = 0;
							idxRow++;
						}
					}
					// Each shown category pushes later boxes down another 175 pixels, and idxRow
					// is never reset. For example, a first category of 10 tiles ends on idxRow 1,
					// so the next one starts at y = 100 + 175 + 175 = 450.
					idxY += 175;
					idxCol = 0;
				}
			}
		}

		if (GUI.Button (new Rect (450, Screen.height - 70, 200, 70), "ITEMS")) {
			if (isShow)
				isShow = false;
			else {
				// Opening the panel also cancels the builder's current tile; closing it leaves the
				// tile as it is.
				isShow = true;
                runtimeBuilder.CancelCurrentTile();
            }
        }

		if (GUI.Button(new Rect(10, Screen.height - 70 , 200, 70), "Mass Build"))
		{
			runtimeBuilder.SetBuildMode(uteRuntimeBuilder.BuildMode.Mass);
		}
		if (GUI.Button(new Rect(220, Screen.height - 70, 200, 70), "Normal Build"))
		{
			runtimeBuilder.SetBuildMode(uteRuntimeBuilder.BuildMode.Normal);
		}
		if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 70, 200, 70), "Rotate"))
        {
			runtimeBuilder.RotateCurrentTileLeft();
		}
	}
}
