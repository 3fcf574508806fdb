/*
 * Holds one saved screenshot by file path and lazily turns it into a texture and sprite. Load
 * returns the cached sprite while it still wraps tex, otherwise reads the file bytes, decodes them
 * into a texture and wraps that in a centred sprite; Dispose destroys both objects. Equality,
 * hashing and the == and != operators all go through the path, so two instances with the same path
 * count as one.
 */
using System;
using System.IO;
using UnityEngine;

namespace MobileScreenshot
{
    [Serializable]
    public class ScreenshotData
    {
        // 截图数据类

        public Texture2D tex;
        public Sprite sprite;
        public string path;

        public ScreenshotData()
        {

        }

        public ScreenshotData(string filePath)
        {
            path = filePath;
        }

        // 储存截图时使用的文件名
        public string shotFileName
        {
            get
            {
                // The part after the last separator is the file name; with "/" as separator,
                // "dir/shot.png" gives "shot.png", and a path without one is returned whole.
                var s = path.LastIndexOf(MobileScreenshotManager.FolderSeparatedStr(path));
                if (s != -1)
                {
                    return path.Substring(s + 1);
                }
                else
                {
                    return path;
                }
            }
        }

        /// <summary>
        /// Empty has a null path, so IsNullOrEmpty reports it as empty.
        /// </summary>
        public static ScreenshotData Empty = new ScreenshotData();

        // 加载截图贴图，使用IO.File方式加载
        public Sprite Load(MobileScreenshotManager manager)
        {
            if (sprite != null && sprite.texture == tex)
            {
                return sprite;
            }
            // A missing file yields null without touching tex or sprite.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            if (tex == null)
            {
                tex = LoadTextureByIO(path, manager.screenshotTargetSize);
            }
            if (tex != null)
            {
                // The pivot at (0.5, 0.5) centres the sprite over the whole texture.
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
            }
            return sprite;
        }

        // 使用IO读取png文件
        private static Texture2D LoadTextureByIO(string path, Vector2 size)
        {
            FileStream fi = new FileStream(path, FileMode.Open, FileAccess.Read);
            fi.Seek(0, SeekOrigin.Begin);
            byte[] bytes = new byte[fi.Length];
            fi.Read(bytes, 0, (int)fi.Length);
            fi.Close();
            fi.Dispose();
            fi = null;

            Texture2D texture = TextureUtility.CreateTexture((int)size.x, (int)size.y, TextureFormat.RGB24, false);
            // LoadImage replaces the texture's size and contents with the decoded image, so the
            // target size only shapes the starting texture.
            texture.LoadImage(bytes);
            return texture;
        }

        public void Dispose()
        {
            if (sprite != null)
            {
                GameObject.Destroy(sprite);
            }
            if (tex != null)
            {
                GameObject.Destroy(tex);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            var operand = (ScreenshotData)obj;
            // string.Compare treats two null paths as equal.
            if (string.Compare(path, operand.path) == 0)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return path == null ? 0 : path.GetHashCode();
        }

        /// <summary>
        /// Equals(a, b) here is object.Equals, which handles nulls before calling the override.
        /// </summary>
        public static bool operator !=(ScreenshotData a, ScreenshotData b) => !Equals(a, b);

        public static bool operator ==(ScreenshotData a, ScreenshotData b) => Equals(a, b);

        public static bool IsNullOrEmpty(ScreenshotData data)
        {
            if (data == null || string.IsNullOrEmpty(data.path))
            {
                return true;
            }
            return false;
        }
    }
}
