/*
 * Reads every file in the TextAssets folder into a TextAsset held in memory, keyed by file name
 * without extension, and hands them out by name. PreLoadAsset must run before Find can return
 * anything. LoadTargetCount and LoadCurrentCount let a caller show loading progress.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The text assets the patch brought (files under persistentDataPath/TextAssets), loaded before the specs.
/// </summary>
public class TextAssetManager
{
    private static TextAssetManager instance;

    public static TextAssetManager Instance
    {
        // Created on first access and kept for the rest of the run.
        get { return instance ?? (instance = new TextAssetManager()); }
    }

    private readonly Dictionary<string, TextAsset> assets = new Dictionary<string, TextAsset>();

    public int LoadTargetCount { get; private set; }
    public int LoadCurrentCount { get; private set; }

    public void PreLoadAsset()
    {
        string folder = Path.Combine(Application.persistentDataPath, "TextAssets");
        // With no folder there are no files, so both counts stay 0.
        string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
        LoadTargetCount = files.Length;
        LoadCurrentCount = 0;
        foreach (string file in files)
        {
            var asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            // Earlier entries are never cleared, and a file with a name already loaded replaces
            // it. For example, a.txt and a.json both become "a", and the one read last wins.
            assets[asset.name] = asset;
            LoadCurrentCount++;
        }
    }

    public TextAsset Find(string name)
    {
        TextAsset asset;
        // Only the directory is stripped, not the extension. "Data/items" finds "items", but
        // "items.txt" finds nothing.
        return assets.TryGetValue(Path.GetFileName(name), out asset) ? asset : null;
    }
}
