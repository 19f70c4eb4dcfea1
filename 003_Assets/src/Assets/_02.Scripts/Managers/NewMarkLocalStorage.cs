/*
 * Keeps the ids in a list in memory. After each change that alters the list, the whole list is
 * saved as JSON to one file. Load replaces the list with the file's contents.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using gartaVel.Engine.Serialize;

/// <summary>
/// Ids of things the player has not looked at yet (they show a "new" mark), kept in a local file.
/// </summary>
public class NewMarkLocalStorage<T>
{
    private readonly string savePath;
    private List<T> data = new List<T>();

    public NewMarkLocalStorage(string savePath)
    {
        this.savePath = savePath;
    }

    public void Load()
    {
        data = new List<T>();
        if (File.Exists(savePath))
        {
            using (FileStream file = File.OpenRead(savePath))
            {
                // A missing file or a null result gives an empty list.
                data = JsonSerializer.Deserialize<List<T>>(file) ?? new List<T>();
            }
        }
    }

    private void Write()
    {
        string jsonData = JsonSerializer.Serialize(data);

        using (StreamWriter outStream = new StreamWriter(savePath, false, Encoding.UTF8))
        {
            outStream.Write(jsonData);
        }
    }

    public void Add(T id)
    {
        // Duplicates are ignored, so the file is written only when an id is new.
        if (data.Contains(id))
        {
            return;
        }

        data.Add(id);
        Write();
    }

    public bool Has(T id)
    {
        return data.Contains(id);
    }

    public void Remove(T id)
    {
        if (data.Remove(id))
        {
            Write();
        }
    }

    public void RemoveAll()
    {
        data.Clear();
        Write();
    }

    public List<T> GetDataList()
    {
        // The list itself is handed out; changes made through it reach the file only at the next
        // write.
        return data;
    }
}
