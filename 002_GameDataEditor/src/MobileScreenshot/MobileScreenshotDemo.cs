/*
 * Demo behaviour for taking screenshots: each public method forwards to the
 * MobileScreenshotManager singleton, passing a camera, the camera list or no camera along with one
 * of the buttons, while Update refreshes a clock label and quits on Escape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MobileScreenshot
{
    public class MobileScreenshotDemo : MonoBehaviour
    {
        // 截屏demo

        public Button screenshotSingleCameraButton;
        public Button screenshotCameraListButton;
        public Button screenshotUIButton;

        public List<Camera> cameraList = new List<Camera>();

        public Text timeText;


        private void Start()
        {

        }

        private void Update()
        {
            if (timeText != null)
            {
                // Millisecond is padded to three digits, so 7 ms shows as "007".
                timeText.text = DateTime.Now.ToLongTimeString() + "  " + DateTime.Now.Millisecond.ToString("D3");
            }

            // On Android the back key arrives as Escape.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        public void GetScreenshot()
        {
            MobileScreenshotManager.Instance().GetScreenshot(screenshotUIButton, null);
        }

        public void GetScreenshotWithSingleCamera(int index)
        {
            // The index must lie inside cameraList or the list indexer throws.
            MobileScreenshotManager.Instance().GetScreenshot(cameraList[index], screenshotSingleCameraButton);
        }

        public void GetScreenshotWithCameraList()
        {
            MobileScreenshotManager.Instance().GetScreenshot(cameraList, screenshotCameraListButton);
        }

        public void ClearAllScreenshots()
        {
            MobileScreenshotManager.Instance().ClearAllScreenshots();
        }
    }
}
