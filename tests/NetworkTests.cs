/*
 * Runs the table and the phones as separate devices talking over loopback. This process is either
 * the table, through CreateTable, or a phone, through Load with its own address. Each Other is a
 * child process of the example at another 127.0.0.x address. This process's scene is checked
 * through Until, which keeps frames running while network messages arrive. A child is checked
 * through its printed output with WaitFor. Each test uses its own port.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;
using Xunit;
using static Here;

public class NetworkTests
{
    [Fact]
    public void PhonesTakeSeatsTwoAndFourAThirdIsRefusedAndOneThatComesBackGetsItsOldSeat()
    {
        CreateTable("Normal", 42201);
        using (Other ann = Other.Join("127.0.0.2", "Ann", 42201))
        {
            Until(() => Text("Seat2Name") == "Ann");
            using (Other bob = Other.Join("127.0.0.3", "Bob", 42201))
            {
                Until(() => Text("Seat4Name") == "Bob");
                // The third phone is refused with TooManyConnectedPlayers, so only two phones get
                // seats, on seats 2 and 4. The using block kills the refused process before the
                // other two quit.
                using (Other third = Other.Join("127.0.0.4", "Cy", 42201)) third.WaitFor("Could not connect to server: TooManyConnectedPlayers");
                ann.Do("quit");
                bob.Do("quit");
                // Quitting empties both seats: their objects deactivate and the name label is
                // cleared.
                Until(() => !Find("Seat2").active && !Find("Seat4").active);
                Assert.Equal("", Text("Seat2Name"));
            }
        }
        using (Other bob = Other.Join("127.0.0.3", "Bob again", 42201)) Until(() => Text("Seat4Name") == "Bob again");
    }

    [Fact]
    public void AFoldFromAPhoneFliesCardsAcrossTheTableAndTurnsItsSeatRedUntilTheNextDeal()
    {
        CreateTable("Normal", 42202);
        using (Other ann = Other.Join("127.0.0.2", "Ann", 42202))
        {
            Until(() => Text("Seat2Name") == "Ann");
            Do("click DealBtn");
            // Other.Do only writes a line to the child's input and returns at once. The wait line
            // is therefore queued ahead of the fold, and the phone handles them in order.
            ann.Do("wait 3");
            ann.Do("click FoldBtn");
            Until(() => Find("FoldedCards(Clone)") != null);
            // The table marks the fold by cloning FoldedCards and coloring seat 2 red. The next
            // deal sets it back to yellow within the same call.
            Assert.Equal(Color.red, Sprite("Seat2").color);
            Do("click DealBtn");
            Assert.Equal(Color.yellow, Sprite("Seat2").color);
        }
    }

    [Fact]
    public void BackToTheMainMenuSendsEveryPhoneBackToItsOwn()
    {
        CreateTable("Normal", 42203);
        using (Other ann = Other.Join("127.0.0.2", "Ann", 42203))
        {
            Until(() => Text("Seat2Name") == "Ann");
            Do("click BackMainMenuBtn");
            // The phone first prints its disconnect. WaitFor then types show every half second
            // until the output lists the Connect control of its menu.
            ann.WaitFor("OnDisconnectedFromServer");
            ann.WaitFor("Connect: \"Connect\"", "show");
        }
    }

    [Fact]
    public void APhoneJoinsGetsItsCardsOneAfterTheOtherPeeksAndFoldsTellingTheTableOnce()
    {
        using (Other table = new Other("127.0.0.1"))
        {
            table.Do("type Port 42204");
            table.Do("click CreateServer");
            table.WaitFor("Server initialized");
            Load("127.0.0.2");
            Do("type Ip 127.0.0.1");
            Do("type Port 42204");
            Do("type NickName Kim");
            Do("click Connect");
            // Status reads Connecting.. right after the click, before any frame has run.
            Assert.Equal("Connecting..", Text("Status"));
            table.WaitFor("NickName Kim received");
            Assert.True(Find("PanelClientGame").active && !Find("PanelMainMenu").active);

            table.Do("click DealBtn");
            GameObject card1 = Find("Card1Client"), card2 = Find("Card2Client");
            // Cards arrive one at a time. The first card's tween starts face down while the second
            // card's tween is still off.
            Until(() => card1.GetComponent<TweenPosition>().enabled);
            UISprite face1 = card1.GetComponentInChildren<UISprite>();
            Assert.Equal("card-back", face1.spriteName);
            Assert.False(card2.GetComponent<TweenPosition>().enabled);
            // Entering FoldArea while card 1 is still arriving leaves its second TweenPosition
            // off. About a second of frames later card 2 starts moving, and after another second
            // its drag effect is MomentumAndSpring.
            Do("enter Card1Client/Anim FoldArea");
            Assert.False(card1.GetComponents<TweenPosition>()[1].enabled);
            Frames(11, 0.1f);
            Assert.True(card2.GetComponent<TweenPosition>().enabled);
            Frames(11, 0.1f);
            Assert.Equal(UIDragObject.DragEffect.MomentumAndSpring, card2.GetComponentInChildren<UIDragObject>().dragEffect);

            // Pressing a card shows its face, and releasing it covers it again.
            Do("press Card1Client/Anim");
            Assert.NotEqual("card-back", face1.spriteName);
            Do("release Card1Client/Anim");
            Assert.Equal("card-back", face1.spriteName);

            // Now that card 1 has arrived, FoldArea does start its second tween.
            Do("enter Card1Client/Anim FoldArea");
            Assert.True(card1.GetComponents<TweenPosition>()[1].enabled);
            Do("enter Card2Client/Anim FoldArea");
            Do("click FoldBtn");
            table.WaitFor("Seat2: sprite -/ RGBA(1.000, 0.000, 0.000", "show");
            // The phone's own console holds OnClientSendFold exactly once, though both cards were
            // dropped on FoldArea and FoldBtn was also clicked.
            Assert.Single(Regex.Matches(Text("ConsoleLabel"), "OnClientSendFold"));

            table.Do("click DealBtn");
            Until(() => card1.GetComponent<TweenPosition>().enabled);
            Frames(5, 0.1f);
            table.Do("click DealBtn");
            // A second deal lands while card 1 is moving. Until with deltaTime 0 runs frames that
            // advance no time, so a tweenFactor of 0 can only come from the new deal resetting the
            // tween to its start.
            Until(() => card1.GetComponent<TweenPosition>().tweenFactor == 0f, 0f);
        }
    }

    [Fact]
    public void ThePhoneMenuIsPresetHelpOpensThePageAndAPortThatIsNotANumberConnectsNowhere()
    {
        Load("127.0.0.2");
        // The phone menu starts with the machine name, a partial address to complete, and the
        // default port 42001.
        Assert.Equal(new[] { Environment.MachineName, "127.0.0.", "42001" }, new[] { Input("NickName"), Input("Ip"), Input("Port") });
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console.Out is swapped only around the click, so what Help prints is captured and then
        // the real console is restored.
        Console.SetOut(output);
        Do("click Help");
        Console.SetOut(console);
        Assert.StartsWith("open http", output.ToString());

        // 42O01 contains a letter O, so it is not a number. After a few frames the status reports
        // this instead of connecting.
        Do("type Port 42O01");
        Do("click Connect");
        Frames(5, 0.1f);
        Assert.Equal("Port Must be a number", Text("Status"));
    }

    [Fact]
    public void WithNoTableAtTheAddressThePhoneGoesBackToItsMenu()
    {
        Load("127.0.0.2");
        Do("type Ip 127.0.0.1");
        // Port is typed with no value, and Connect fills the field with 42001 before trying that
        // address.
        Do("type Port");
        Do("click Connect");
        Assert.Equal(new[] { "42001", "Connecting.." }, new[] { Input("Port"), Text("Status") });
        UILabel status = Find("Status").GetComponent<UILabel>();
        // Until relies on Unity's null check: the label counts as null once its object is
        // destroyed, which happens when the phone goes back to its menu.
        Until(() => !status);
    }
}
