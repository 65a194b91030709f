/*
 * Keeps a list of image paths. The copy constructors take the given list through Clone, or start
 * an empty one when it is null, and AddImagePath appends without checking for duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShortcutManager
{
    public List<string> ImagePaths;

    public ShortcutManager()
    {
        ImagePaths = new List<string>();
    }

    public ShortcutManager(string richTextContent, List<string> imagePaths = null)
    {
        ImagePaths = imagePaths != null ? imagePaths.Clone() : new List<string>();
    }

    public ShortcutManager(ShortcutManager other)
    {
        ImagePaths = other.ImagePaths != null ? other.ImagePaths.Clone() : new List<string>();
    }

    public void AddImagePath(string imageName)
    {
        ImagePaths.Add(imageName);
    }

    public ShortcutManager Clone()
    {
        return new ShortcutManager(this);
    }
}
