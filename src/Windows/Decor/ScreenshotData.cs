/*
 * Holds a sprite, its file path and a callback for closing.
 */
using System;
using UnityEngine;

namespace Windows.Decor
{
    public class ScreenshotData
    {
        public Sprite sprite;
        public string filePath;
        public Action closedAction;
    }
}
