/*
 * Pairs a rich text string with a list of image paths. Every constructor leaves both fields
 * non-null: a null text becomes an empty string and a null list becomes a new empty one, otherwise
 * the list is taken through Clone.
 */
using System.Collections.Generic;

public class UsingAdviceManager
{
    public string RichTextContent;
    public List<string> ImagePaths;

    public UsingAdviceManager()
    {
        RichTextContent = "";
        ImagePaths = new List<string>();
    }

    public UsingAdviceManager(string richTextContent, List<string> imagePaths = null)
    {
        RichTextContent = richTextContent ?? "";
        ImagePaths = imagePaths != null ? imagePaths.Clone() : new List<string>();
    }

    public UsingAdviceManager(UsingAdviceManager other)
    {
        RichTextContent = other.RichTextContent ?? "";
        ImagePaths = other.ImagePaths != null ? other.ImagePaths.Clone() : new List<string>();
    }

    public void AddImagePath(string imageName)
    {
        ImagePaths.Add(imageName);
    }

    public UsingAdviceManager Clone()
    {
        return new UsingAdviceManager(this);
    }
}
