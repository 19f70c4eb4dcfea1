/*
 * Drives a debug screen that loads, destroys and unloads hero actors by prefab name from IMGUI
 * buttons. MemoryTestActorControl does the actor work and reports the count back through
 * SetHeroCount. That call also makes MemoryTestTextControl take a fresh memory reading for the
 * text drawn at the top.
 */
using UnityEngine;

public class MemoryTest : MonoBehaviour
{
    private MemoryTestTextControl textControl;
    private MemoryTestActorControl actorControl;

    private string text = string.Empty;

    public int HeroCount { get; private set; }

    public void SetHeroCount(int value)
    {
        HeroCount = value;
        // Every count change, even one to the same value, takes a new memory reading and rebuilds
        // the text.
        textControl.ResetHeroCount(value);
    }

    void Awake()
    {
        // GameInstance is set up before the controls are built, and the text control records its
        // baseline readings in its constructor.
        GameInstance.InitializeForMemoryTest();

        textControl = new MemoryTestTextControl();
        actorControl = new MemoryTestActorControl(this);
    }

    void OnGUI()
    {
        #region Literals
        const int offsetX = 20;
        const int offsetY = 100;
        const string heroNameBase = "PCArm_0";

        const string allName = "All";

        const string create = "Create";
        const string remove = "Remove";
        const string unload = "Unload";
        #endregion

        GUI.TextArea(new Rect(offsetX, offsetY, 80, 20), create);
        GUI.TextArea(new Rect(offsetX + 100, offsetY, 80, 20), remove);
        GUI.TextArea(new Rect(offsetX + 200, offsetY, 80, 20), unload);

        // Rows i = 1 to 9 use the names PCArm_01 to PCArm_09, with create, remove and unload
        // columns at x = 20, 120 and 220.
        for (int i = 1; i <= 9; i++)
        {
            string heroName = heroNameBase + i;

            AddButton(heroName, i, offsetX, CreateHero);
            AddButton(heroName, i, offsetX + 100, RemoveHero);
            AddButton(heroName, i, offsetX + 200, UnloadHero);
        }

        // The All row uses index 10, which puts it at y = 300; its lambda ignores the name passed
        // in and applies the action to all nine heroes.
        AddButton(allName, 10, offsetX, x => DoAllHero(CreateHero));
        AddButton(allName, 10, offsetX + 100, x => DoAllHero(RemoveHero));
        AddButton(allName, 10, offsetX + 200, x => DoAllHero(UnloadHero));

        GUI.TextArea(new Rect(0, 0, 500, 100), textControl.Text);
    }

    private void AddButton(string heroName, int index, int marginX, System.Action<string> function)
    {
        // Each index moves the button 20 pixels below the header at y = 100; for index 1, y = 120.
        int y = 20 * index + 100;
        int width = 80;
        int height = 20;

        if (GUI.Button(new Rect(marginX, y, width, height), heroName))
        {
            function(heroName);
        }
    }

    private void DoAllHero(System.Action<string> function)
    {
        const string heroNameBase = "PCArm_0";

        for (int i = 1; i <= 9; i++)
        {
            string heroName = heroNameBase + i;
            function(heroName);
        }
    }

    private void CreateHero(string heroName)
    {
        // Loading runs as a coroutine on this component, so several clicks can start loads that
        // overlap.
        StartCoroutine(actorControl.LoadHero(heroName));
    }

    private void RemoveHero(string heroName)
    {
        actorControl.RemoveHero(heroName);
    }

    private void UnloadHero(string heroName)
    {
        actorControl.UnloadHero(heroName);
    }
}
