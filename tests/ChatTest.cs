using System.Collections.Generic;
using System.Linq;
using ChatServer.Client;
using ChatServer.Client.Base.RawClients;
using ChatServer.Definition.Packet;
using gartaVel.Engine.Serialize.SerializerWrapper.LitJson;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>The chat from the main UI: the chat bar opens the chat window of a new account, signed in to the chat server.</summary>
    [TestFixture]
    public class ChatTest
    {
        /// <summary>
        /// The prefix every chat-window label carries; the asserts below match whole labels built
        /// from it.
        /// </summary>
        private const string Window = "M01.WinChat(Clone): ";

        [Test]
        public void TheGameSignsInToChatAfterItsLogin()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                OpenChat(game, "Innkeeper");
                // The chat server's user data gives the channel: the first of the account's language.
                Assert.That(game.Labels(), Has.Member(Window + "ChannelTextLabel: Channel 1"));
                Assert.That(game.Labels(), Has.Member(Window + "CurrentSelectedButtonLabel: ENG"));
                Assert.AreEqual(1f, game.TimeScale);
            }
        }

        [Test]
        public void AMessageGoesToTheChannelAndOthersComeBackThroughTheLongPoll()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                OpenChat(game, "Innkeeper");
                // The other player signs in before anything is sent, so its long poll is already
                // running when the message goes out.
                var bob = new OtherPlayer(s, "Bob");
                Say(game, "hello Bob");
                // Checked right after Send with no wait, so the sender's own line, marked (me),
                // shows without waiting for any answer from the server.
                Assert.That(game.Labels(), Has.Member(Window + "MessageText: Innkeeper (me): hello Bob"));
                // WaitFor requires exactly one message, so a duplicate or an extra message would
                // fail here.
                bob.WaitFor(s, game, 1);
                Assert.AreEqual("Innkeeper", bob.Received[0].SenderName);
                Assert.AreEqual("hello Bob", bob.Received[0].MessageParameters["message"]);

                bob.Say(s, "hi Innkeeper");
                // The reply reaches the game only through its long poll, so frames keep running
                // until the line shows.
                WaitForLabel(s, game, Window + "MessageText: Bob: hi Innkeeper");
            }
        }

        [Test]
        public void ABannedWordShowsFilteredAndAnEmptyMessageIsNotSent()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                OpenChat(game, "Innkeeper");
                var bob = new OtherPlayer(s, "Bob");
                Say(game, "what the Shit");
                // Each letter of the banned word becomes a heart, so the four letters give four
                // hearts.
                Assert.That(game.Labels(), Has.Member(Window + "MessageText: Innkeeper (me): what the ♡♡♡♡"));
                // A message of spaces only is not sent, which the count of two messages below
                // proves.
                Say(game, "   ");
                Say(game, "sorry");
                bob.WaitFor(s, game, 2);
                // The other player receives the raw text, so the filtering is applied when a
                // message is shown, not before it is sent.
                CollectionAssert.AreEqual(new[] { "what the Shit", "sorry" }, bob.Received.Select(m => m.MessageParameters["message"]));

                bob.Say(s, "bitch please");
                // Incoming text is filtered too: the five letters become five hearts.
                WaitForLabel(s, game, Window + "MessageText: Bob: ♡♡♡♡♡ please");
            }
        }

        [Test]
        public void ChangingChannelMovesToItsMessages()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                OpenChat(game, "Innkeeper");
                // The new channel number goes through the same input and send button that messages
                // use.
                ChangeChannel(game, "7");
                Assert.That(game.Labels(), Has.Member(Window + "ChannelTextLabel: Channel 7"));
                Assert.That(game.Labels(), Has.Member(Window + "MessageText: [ff9c00][Notice] You are in channel 7 (ENG).[-]"));

                var bob = new OtherPlayer(s, "Bob");
                // This is said on channel 1 before the other player moves, so the game, now in
                // channel 7, must never show it.
                bob.Say(s, "anyone on channel 1?");
                bob.ChangeChannel(s, 7);
                bob.Say(s, "hi on channel 7");
                WaitForLabel(s, game, Window + "MessageText: Bob: hi on channel 7");
                Assert.That(game.Labels(), Has.No.Member(Window + "MessageText: Bob: anyone on channel 1?"));
            }
        }

        [Test]
        public void TheLanguageBoxMovesToThatLanguagesChannel()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                OpenChat(game, "Innkeeper");
                var bob = new OtherPlayer(s, "Bob");
                var minsu = new OtherPlayer(s, "Minsu");
                minsu.ChangeChannel(s, 201);    // Korean's channel 1 (language * 200 + 1)

                Assert.IsTrue(game.Tap("LanguageComboBox"));
                // Picking Korean moves the game to that language's channel 1, which the notice
                // below announces.
                Assert.IsTrue(game.Tap("ButtonList/Korean"));
                WaitForLabel(s, game, Window + "MessageText: [ff9c00][Notice] You are in channel 1 (한글).[-]");
                Assert.That(game.Labels(), Has.Member(Window + "CurrentSelectedButtonLabel: 한글"));
                Say(game, "annyeong");
                minsu.WaitFor(s, game, 1);
                // The player left on the English channel receives nothing, so channels of
                // different languages do not share messages.
                Assert.IsEmpty(bob.Received, "the English channel 1 sees nothing of it");

                bob.Say(s, "anyone?");
                minsu.Say(s, "annyeong Innkeeper");
                WaitForLabel(s, game, Window + "MessageText: Minsu: annyeong Innkeeper");
                // Only the Korean channel's line shows; the English channel's message stays out.
                Assert.That(game.Labels(), Has.No.Member(Window + "MessageText: Bob: anyone?"));
            }
        }

        [Test]
        public void AChannelPastTheLastIsRefused()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                OpenChat(game, "Innkeeper");
                ChangeChannel(game, "200");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Channels go from 0 to 199."));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.That(game.Labels(), Has.Member(Window + "ChannelTextLabel: Channel 1"));
            }
        }

        [Test]
        public void AMessageThatCameWhileAPopupHidTheChatShowsOnceItCloses()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                OpenChat(game, "Innkeeper");
                var bob = new OtherPlayer(s, "Bob");
                // The guild button's notice stacks over the chat window, which hides.
                Assert.IsTrue(game.Tap("GuildChatButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Coming soon."));
                Assert.That(game.Labels(), Has.No.Member(Window + "ChannelTextLabel: Channel 1"), "the chat window hidden");
                bob.Say(s, "are you there?");
                // The other player's own copy proves that the message reached the channel while
                // the chat window was hidden.
                bob.WaitFor(s, game, 1);
                game.Wait();    // the game takes its poll's answer and polls again

                // Closing the notice shows the chat window again, and it then lists the message
                // that arrived in the meantime.
                Assert.IsTrue(game.Tap("OKButton"));
                WaitForLabel(s, game, Window + "MessageText: Bob: are you there?");
            }
        }

        [Test]
        public void AHighGradeHeroDrawnInTheCashShopIsAnnouncedInAnotherPlayersChat()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // The server's draws seeded to land on the gacha pool's Grade5 hero (the Paladin, after the Knight).
                s.Server.BattleAndShopSeed = 0;
                NewUser.Start(game, s);
                var bob = new OtherPlayer(s, "Bob");
                Assert.IsTrue(game.Tap("MenuCategory_CashShop"));
                Assert.IsTrue(game.Tap("MenuItem_CashShop"));
                // TabList/0 is the gacha tab, whose shop item is bought below.
                Assert.IsTrue(game.Tap("TabList/0"));
                Assert.IsTrue(game.Tap("GachaTab/NonEventArea/List/ProductList/AREA/ShopItem(Clone)/PurchaseButton"));
                Assert.IsTrue(game.Tap("OKButton"));
                bob.WaitFor(s, game, 1);
                // The announcement goes out as a take_hero message carrying the hero's unique name
                // and where it was taken. It is compared as one tuple, so a failure shows all four
                // values at once.
                Assert.AreEqual(("Innkeeper", "take_hero", "Paladin_01", "cash_shop"), (bob.Received[0].SenderName, bob.Received[0].MessageType,
                    bob.Received[0].MessageParameters["hero_unique_name"], bob.Received[0].MessageParameters["take_location_type"]));

                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("TabController/CloseButton"));
                Assert.IsTrue(game.Tap("ChatButton"));
                // The buyer's own chat shows the same announcement rendered as a sentence and
                // marked (me).
                Assert.That(game.Labels(), Has.Member(Window + "MessageText: Innkeeper (me): Innkeeper hired Paladin (Cash Shop)."));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheFirstCommitsChatApiTestPassesAgainstTheStandIn()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // The count of asserts so far. The added component makes its own asserts, and
                // three more are expected once both of its echoes come back.
                int asserts = TestContext.CurrentContext.AssertCount;
                game.AddComponent("ChatAPITest");
                // Up to 100 waits, stopping as soon as the three extra asserts have run.
                for (int i = 0; i < 100 && TestContext.CurrentContext.AssertCount < asserts + 3; ++i)
                    game.Wait(10);
                Assert.AreEqual(asserts + 3, TestContext.CurrentContext.AssertCount, "both echoes answered");
                Assert.AreEqual(1f, game.TimeScale);
            }
        }

        private static void OpenChat(IsolatedGame game, string name)
        {
            // A new account with the given name, after which the main UI's chat button opens the
            // window.
            TitleTest.NewAccount(game, name);
            Assert.IsTrue(game.Tap("ChatButton"));
        }

        private static void Say(IsolatedGame game, string text)
        {
            // Each step is asserted, so a missing input field or button fails the test right here.
            Assert.IsTrue(game.Type("ChatTextInput", text));
            Assert.IsTrue(game.Tap("SendButton"));
        }

        private static void ChangeChannel(IsolatedGame game, string channel)
        {
            Assert.IsTrue(game.Tap("ChangeChannelButton"));
            // The channel number is sent through the message input, exactly as a message would be.
            Say(game, channel);
        }

        // Runs the game and the test's own loop (the other player's) until the label shows.
        private static void WaitForLabel(ServerStandIn s, IsolatedGame game, string label)
        {
            // At most 300 rounds, each made of a game wait, one frame of the test's loop and a 10
            // ms sleep. The assert after the loop fails if the label never came.
            for (int i = 0; i < 300 && !game.Labels().Contains(label); ++i)
            {
                game.Wait(5);
                PlayerLoop.RunFrame();
                System.Threading.Thread.Sleep(10);
            }
            Assert.That(game.Labels(), Has.Member(label));
        }

        /// <summary>Another player on chat: a game account signed in to the chat server through the project's ChatAPI.</summary>
        private sealed class OtherPlayer
        {
            /// <summary>
            /// Every general-channel message the long poll returns, in arrival order; the tests
            /// count these and read their fields.
            /// </summary>
            public readonly List<ReceiveMessagePacket> Received = new List<ReceiveMessagePacket>();
            private readonly ChatAPI chat;
            private readonly string name;

            public OtherPlayer(ServerStandIn s, string name)
            {
                this.name = name;
                AccountInfo info = ServerCalls.SignIn(s, name);
                // Two separate web clients are handed to ChatAPI, and the failover handler answers
                // Quit to any failure.
                chat = new ChatAPI(Channel(), Channel(), new LitJsonSerializerWrapper(), (status, content) => FailoverActions.Quit);
                bool signedIn = false;
                // Login reports success with a null halt, and only then does signedIn turn true,
                // so a failed login leaves RunUntil waiting.
                chat.Auth.Login(PlatformTypes.Test, "token-" + name, info.userId.ToString(), name, LanguageType.English, halt => signedIn = halt == null);
                s.RunUntil(() => signedIn);
                // The long poll starts only after sign-in, so messages sent before this point are
                // never received.
                Poll();
            }

            public void Say(ServerStandIn s, string text)
            {
                bool sent = false;
                // The callback sets sent whatever the halt is, so Say also returns after a failed
                // send.
                chat.GeneralChannel.SendMessage(new SendMessagePacket
                {
                    SenderName = name,
                    MessageType = "general_message",
                    MessageParameters = new Dictionary<string, string> { { "message", text } },
                }, halt => sent = true);
                s.RunUntil(() => sent);
            }

            public void ChangeChannel(ServerStandIn s, int channel)
            {
                bool changed = false;
                // Only a completed change sets the flag, so a refused change keeps RunUntil
                // waiting.
                chat.GeneralChannel.ChangeChannel(channel, (done, halt) => changed = done);
                s.RunUntil(() => changed);
            }

            public void WaitFor(ServerStandIn s, IsolatedGame game, int count)
            {
                // The same bounded loop as WaitForLabel. The assert then requires the exact count,
                // so extra messages fail too.
                for (int i = 0; i < 300 && Received.Count < count; ++i)
                {
                    game.Wait(5);
                    PlayerLoop.RunFrame();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.AreEqual(count, Received.Count);
            }

            private void Poll()
            {
                // Each answer issues the next poll from its own callback, so polling goes on for
                // as long as answers come. A null answer adds nothing but still polls again.
                chat.LongPollingChannel.GetMessage((messages, halt) =>
                {
                    if (messages != null)
                        Received.AddRange(messages.GeneralChannelMessages);
                    Poll();
                });
            }

            private static WebClient Channel()
            {
                // Each call builds a new scene object carrying its own WebClient, so the two
                // clients given to ChatAPI are never the same one.
                var channel = new GameObject("ChatChannel").AddComponent<WebClient>();
                channel.ServerUrl = "http://chatserver.example";
                return channel;
            }
        }
    }
}
