/*
 * Builds Tactics objects from text assets under Resources/Tactics and stores them by asset name in
 * a TacticsSpecManager. Each file is read line by line: blank and '#' lines are skipped, '>' lines
 * set properties or queue includes, "name:" lines record labels, and every other line is a
 * statement. Included files are appended after the file's own statements. Each statement is then
 * split into tokens by TacticsLexer: the first token picks a TacticsCondition class and the next
 * picks a TacticsAction class, and both are found by reflection and built through their static
 * Parse methods. A failing statement drops the whole file, and exceptions are logged per file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public class TacticsSpecLoader
{
    public TacticsSpecLoader()
    {
    }

    public static void LoadFromFiles(TacticsSpecManager manager)
    {
        TextAsset[] allTestAsset = Resources.LoadAll<TextAsset>("Tactics");

        for (int i = 0; i < allTestAsset.Length; ++i)
        {
            Tactics tactics = null;
            // An exception from one file is logged and skipped, so the remaining files still load;
            // a later file with the same name overwrites an earlier entry.
            try
            {
                tactics = LoadFromTextAsset(allTestAsset[i]);
            }
            catch (Exception e)
            {
                DebugLath.LogError("[Tactics] Failed to load : " + allTestAsset[i].name);
                DebugLath.Log(e.ToString());
            }

            if (tactics != null)
            {
                manager.TacticsNameMap[tactics.UniqueName] = tactics;
            }

            Resources.UnloadAsset(allTestAsset[i]);
        }
    }

    private static Tactics LoadFromTextAsset(TextAsset textAsset)
    {
        StringReader textReader = new StringReader(textAsset.text);
        Tactics resultTactics = new Tactics();
        resultTactics.UniqueName = textAsset.name;
        Dictionary<string, int> labels = new Dictionary<string, int>();
        List<string> statements = new List<string>();
        List<string> Includes = new List<string>();
        while (true)
        {
            string line = textReader.ReadLine();
            if (line == null)
                break;
            line = line.Trim();

            if (line.Length == 0)
                continue;

            if (line.StartsWith("#"))
                continue;

            if (line.StartsWith(">"))
            {
                Load_MetaCommands(resultTactics, line, Includes);
                continue;
            }

            // Label
            if (line.EndsWith(":"))
            {
                string labelName = line.Substring(0, line.Length - 1);
                // A label stores the index of the next statement, so a label at the end of a file
                // points one past the last statement.
                labels[labelName] = statements.Count;
                continue;
            }

            statements.Add(line);
        }

        // Header files exist only to be included and produce no Tactics; their own >Include lines
        // are never followed.
        if (resultTactics.FileType == TacticsFileType.Header)
        {
            return null;
        }



        // Included statements are appended in include order and share the label dictionary. An
        // included label with the same name replaces the file's own.
        foreach (var include in Includes)
        {
            LoadIncludeTactics(include, labels, statements);
        }

        for (int i = 0; i < statements.Count; ++i)
        {
            TacticsLexer lexer = TacticsLexer.CreateFrom(statements[i]);
            TacticsConditionBase condition = CreateCondition(lexer);
            if (condition == null)
            {
                // A single bad statement makes the whole file return null, so nothing from it is
                // registered.
                return null;
            }

            // The token after the condition's arguments names the action, so the condition's Parse
            // must consume exactly its own arguments.
            Type actionType = System.Type.GetType("TacticsAction" + lexer.NextToken());

            if (actionType == null)
            {
                DebugLath.LogError("Failed to Action class : '" + lexer.LastToken);
                return null;
            }

            MethodInfo actionParse = actionType.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static);
            if (actionParse == null)
            {
                DebugLath.LogError("Failed to find Action.Parse method in " + actionType.Name);
                return null;
            }

            object[] actionParseParams = { labels, lexer };

            TacticsActionBase action = (TacticsActionBase)actionParse.Invoke(null, actionParseParams);

            resultTactics.AddStatement(new TacticsStatement(condition, action));
        }
        return resultTactics;
    }

    public static TacticsConditionBase CreateCondition(TacticsLexer lexer)
    {
        // Type.GetType with a bare name searches only the calling assembly and mscorlib, so these
        // classes must be types there without a namespace.
        Type conditionType = System.Type.GetType("TacticsCondition" + lexer.NextToken());

        if (conditionType == null)
        {
            DebugLath.LogError("Failed to Condition class : '" + lexer.LastToken);
            return null;
        }

        MethodInfo conditionParse = conditionType.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static);
        if (conditionParse == null)
        {
            DebugLath.Log("Failed to find Condition.Parse method in " + conditionType.Name);
            return null;
        }

        object[] conditionParseParams = { lexer };
        TacticsConditionBase condition = (TacticsConditionBase)conditionParse.Invoke(null, conditionParseParams);
        return condition;
    }

    static void LoadIncludeTactics(string tacticsName, Dictionary<string, int> Labels, List<string> Statements)
    {
        // Resources.Load returns null for a missing asset, so a bad include name throws here, and
        // LoadFromFiles logs it and drops the file.
        TextAsset IncludeAsset = Resources.Load<TextAsset>("Tactics/" + tacticsName);
        StringReader textReader = new StringReader(IncludeAsset.text);
        while (true)
        {
            string line = textReader.ReadLine();
            if (line == null)
                break;
            line = line.Trim();

            if (line.Length == 0)
                continue;

            if (line.StartsWith("#"))
                continue;

            // Meta commands inside an included file are ignored, so includes do not nest.
            if (line.StartsWith(">"))
                continue;


            // Label
            if (line.EndsWith(":"))
            {
                string labelName = line.Substring(0, line.Length - 1);
                // Indices continue from the current statement count, so included labels stay valid
                // in the combined list.
                Labels[labelName] = Statements.Count;
                continue;
            }

            Statements.Add(line);
        }
    }



    // 앞에 '>' 들어간 라인이 이곳으로 흘러들어온다 -_-;
    static void Load_MetaCommands(Tactics resultTactics, string line, List<string> Includes)
    {
        // The first token keeps its '>' prefix; >Name and >Desc are accepted and ignored.
        string[] tokens = line.Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

        if (tokens[0] == ">Name")
        {
            return;
        }

        if (tokens[0] == ">ReevaluationInS")
        {
            // Parsed with the invariant culture so a '.' decimal point works under any locale.
            resultTactics.ReevaluationInS = float.Parse(tokens[1], System.Globalization.CultureInfo.InvariantCulture);
            return;
        }

        if (tokens[0] == ">SuccessType")
        {
            resultTactics.SuccessType = (TacticsReturn)System.Enum.Parse(typeof(TacticsReturn), tokens[1]);
            return;
        }

        if (tokens[0] == ">StandType")
        {
            resultTactics.StandType = (ActorStandType)System.Enum.Parse(typeof(ActorStandType), tokens[1]);
            return;
        }

        if (tokens[0] == ">Desc")
        {
            return;
        }

        if (tokens[0] == ">Include")
        {
            Includes.Add(tokens[1]);
            return;
        }

        if (tokens[0] == ">FileType")
        {
            resultTactics.FileType = (TacticsFileType)System.Enum.Parse(typeof(TacticsFileType), tokens[1]);
            return;
        }

        DebugLath.LogError("[Tactics] " + resultTactics.UniqueName  + " : unrecognized metacommand(" + tokens[1] + ")");
    }
}

public class TacticsLexer
{
    public string LastToken
    {
        get
        {
            int prevTokenIndex = tokenIndex - 1;
            if (prevTokenIndex < 0)
                return string.Empty;

            return tokens[prevTokenIndex];
        }
    }


    public static TacticsLexer CreateFrom(string statementString)
    {
        TacticsLexer lexer = new TacticsLexer();
        // Parentheses act as separators, so "Foo(1, 2) Bar" yields Foo, 1, 2 and Bar. Empty
        // entries are removed, so an empty token always means the input is used up.
        lexer.tokens = statementString.Split(new char[] { ',', ' ', '\t', '(', ')' }, System.StringSplitOptions.RemoveEmptyEntries);
        lexer.tokenIndex = 0;
        return lexer;
    }

    /// <summary>
    /// Past the end this returns an empty string instead of throwing, so NextInt, NextFloat and
    /// NextBool then fail with a FormatException.
    /// </summary>
    public string NextToken()
    {
        if (tokenIndex >= tokens.Length)
            return string.Empty;

        return tokens[tokenIndex++];
    }

    public float NextFloat()
    {
        return float.Parse(NextToken(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public int NextInt()
    {
        return int.Parse(NextToken());
    }

    public bool NextBool()
    {
        return bool.Parse(NextToken());
    }

    public T NextEnum<T>() where T : struct, System.IConvertible
    {
        // The enum constraint cannot be expressed in this signature, so non-enum structs are
        // rejected at run time.
        if (typeof(T).IsEnum == false)
            throw new System.Exception("Not Enumeration type");

        return (T)Enum.Parse(typeof(T), NextToken());
    }

    public bool HasToken
    {
        get { return PeekToken != string.Empty; }
    }

    public string PeekToken
    {
        get
        {
            if (tokenIndex >= tokens.Length)
                return string.Empty;

            return tokens[tokenIndex];
        }
    }

    string[] tokens;
    int tokenIndex = 0; 
}


public class TacticsSpecManager
{
    public Dictionary<string, Tactics> TacticsNameMap = new Dictionary<string, Tactics>();
  

    public static TacticsSpecManager Create()
    {
        TacticsSpecManager manager = new TacticsSpecManager();

        TacticsSpecLoader.LoadFromFiles(manager);

        return manager;
    }

    public Tactics FindByName(string uniqueName)
    {
        Tactics resultTactics = null;
        if (TacticsNameMap.TryGetValue(uniqueName, out resultTactics))
            return resultTactics;

        // An unknown name throws instead of returning null.
        throw new Exception("Failed to find Tactics : '" + uniqueName + "'");
    }

}
