/*
 * Opens two development scenes in an isolated game and presses their OnGUI buttons by label, then
 * checks the objects the buttons create and the text areas the scenes draw. One scene spawns and
 * removes hero objects and reports how many there are. The other picks a hero and then a skill
 * from lists and fires that skill, after which the hero's actor is read through dynamic access.
 */
using System.Linq;
using NUnit.Framework;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>The development scenes, opened by the example's Host instead of the title scene and driven through OnGUI.</summary>
    [TestFixture]
    public class DevSceneTest
    {
        /// <summary>Freezes the game's clock on an exception, as the game's log handler does (the dev scenes start without it).</summary>
        public class FreezesOnException : MonoBehaviour
        {
            private void Start()
            {
                // Subscribed in Start, so exceptions are caught only once the component has
                // started. From then on, any logged exception sets the time scale to 0, which
                // makes the tests' final time-scale assert fail.
                Application.logMessageReceived += (condition, stackTrace, type) => { if (type == LogType.Exception) Time.timeScale = 0; };
            }
        }

        [Test]
        public void TheMemoryTestSpawnsAndRemovesHeroes()
        {
            using (var game = new IsolatedGame("MemoryTest"))
            {
                Assert.IsTrue(game.Tap("PCArm_01"), "the first column creates");
                Assert.IsTrue(game.Tap("PCArm_02"));
                Assert.IsNotNull(game.Find("PCArm_01"));
                Assert.IsNotNull(game.Find("PCArm_02"));
                // The label begins with the hero count. The memory figure after it varies, so the
                // prefix match leaves it out.
                Assert.That(game.Labels(), Has.Some.StartsWith("MemoryTest: TextArea: HeroCount : 2 Mem : "));
                // "#2" picks the second button carrying the same label.
                Assert.IsTrue(game.Tap("PCArm_01#2"), "the second one removes");
                Assert.IsNull(game.Find("PCArm_01"));
                Assert.That(game.Labels(), Has.Some.StartsWith("MemoryTest: TextArea: HeroCount : 1 Mem : "));
                // There is no button for the tenth hero, so the tap finds nothing to press.
                Assert.IsFalse(game.Tap("PCArm_10"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheSkillTestFiresTheSkillOfTheHeroPicked()
        {
            using (var game = new IsolatedGame("SkillTest"))
            {
                // Added before any tap, so exceptions raised by the taps below freeze the clock.
                game.AddComponent(typeof(FreezesOnException).FullName);
                Assert.IsTrue(game.Tap("Select"));
                Assert.IsTrue(game.Tap("Knight | Knight1"));
                Assert.IsTrue(game.Tap("Select#2"), "the skill's list");
                Assert.IsTrue(game.Tap("Slash"));
                // The GUI's labels in drawing order, once a hero and a skill have been picked.
                Assert.That(game.Labels(), Is.EqualTo(new[] { "TextArea: Knight", "Button: Select", "TextArea: Slash", "Button: Select#2", "Button: SkillTest" }.Select(l => "SkillTest: " + l)));
                // The actor is found by its scene path and read through dynamic, which lets the
                // test reach its fields by name.
                dynamic knight = game.Find("InfiniteDungeon_05--1/Knight--2").GetComponent("HeroActor");
                Assert.IsTrue(game.Tap("SkillTest"), "the fire button, named after the scene's object");
                // The attack ran its state and handed back to the battle stand.
                Assert.AreEqual("Slash", knight.CurrentSkillSpec.SkillName);
                Assert.AreEqual(1, knight.HeroData.StatAttackCountAtPos);
                Assert.AreEqual("BStand", knight.actorState.type.ToString());
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}
