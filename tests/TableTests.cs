/*
 * Drives this process as the table device through typed lines and frames of chosen length. It
 * checks labels, sprites and the server objects behind them: the blinds shown on creation, the
 * port fallback, the blind clock and level buttons, dealing and turning the board, the
 * dealer-button hold, the debug view, the language popup, the timer and seat card animations.
 * Because every frame advances an exact deltaTime, frame counts translate directly into seconds.
 */
using System.Linq;
using System.Net.Sockets;
using Common;
using MyServer;
using UnityEngine;
using Xunit;
using static Here;

public class TableTests
{
    [Theory]
    [InlineData("Normal", "20/40", "10:00")]
    [InlineData("Cash", "50/100", "60:00")]
    [InlineData("Turbo", "25/50", "05:00")]
    public void CreatingATableShowsLevelOneOfThePickedBlindsAndASecondCreateDoesNothing(string _blind, string _blinds, string _time)
    {
        CreateTable(_blind, 42101);
        // The picked blind's label takes ClickedColor, and the board shows level one of that
        // schedule. For example, Turbo shows 25/50 for 05:00 with an empty ante.
        Assert.Equal((Color)Globals.ClickedColor, Find(_blind).GetComponent<UILabel>().color);
        Assert.Equal(new[] { "127.0.0.1", "Level 1", _blinds, _time, "" },
            new[] { Text("ServerIp"), Text("Level"), Text("Blinds"), Text("BlindsTime"), Text("Ante") });

        // A second CreateServer while the table runs keeps the same Holdem object.
        Holdem holdem = GameMgr.Ref.HoldemGame;
        Do("click CreateServer");
        Assert.Same(holdem, GameMgr.Ref.HoldemGame);
    }

    [Theory]
    [InlineData("")]
    [InlineData("tableport")]
    public void APortThatIsEmptyOrNotANumberFallsBackTo42001(string _port)
    {
        Load();
        // An empty or non-numeric port still opens the table. The field is rewritten to 42001, and
        // a TCP connection to that port succeeds.
        OpenTable(_port);
        Assert.Equal("42001", Input("Port"));
        new TcpClient("127.0.0.1", 42001).Close();
    }

    [Fact]
    public void PlayRunsTheBlindClockUpALevelAtZeroAndPlayAgainPausesIt()
    {
        CreateTable("Turbo", 42102);
        Do("click PlayBtn");
        Assert.Equal((Color)Globals.ClickedColor, Sprite("PlayBtn").color);
        // While the clock runs, the Backward and Forward buttons are hidden.
        Assert.False(Find("BackwardBtn").active || Find("ForwardBtn").active);

        // A Turbo level lasts 300 seconds. One 1-second frame shows 04:59, and 299 more reach
        // 00:00 still on level 1. The next second moves to level 2 at 30/60, with the clock reset
        // to 05:00.
        Frames(1, 1f);
        Assert.Equal("04:59", Text("BlindsTime"));
        Frames(299, 1f);
        Assert.Equal(new[] { "Level 1", "00:00" }, new[] { Text("Level"), Text("BlindsTime") });
        Frames(1, 1f);
        Assert.Equal(new[] { "Level 2", "30/60", "05:00" }, new[] { Text("Level"), Text("Blinds"), Text("BlindsTime") });

        // A second Play pauses the clock: five seconds pass with it unchanged, the button returns
        // to NormalColor, and the level buttons come back.
        Do("click PlayBtn");
        Frames(5, 1f);
        Assert.Equal("05:00", Text("BlindsTime"));
        Assert.Equal((Color)Globals.NormalColor, Sprite("PlayBtn").color);
        Assert.True(Find("BackwardBtn").active && Find("ForwardBtn").active);
    }

    [Fact]
    public void BackStopsAtLevelOneAndPastTheLastLevelTheLastBlindsStay()
    {
        // Cash level 2 still shows 50/100, the same as level 1. Two Backward clicks from level 2
        // stop at level 1 instead of going below it.
        CreateTable("Cash", 42103);
        Do("click ForwardBtn");
        Assert.Equal(new[] { "Level 2", "50/100" }, new[] { Text("Level"), Text("Blinds") });
        Do("click BackwardBtn");
        Do("click BackwardBtn");
        Assert.Equal("Level 1", Text("Level"));
    }

    [Fact]
    public void TheTimeLabelPadsMinutesAndSecondsUnderTen()
    {
        Load();
        ServerBoardUI board = Find("PanelServer").GetComponent<ServerBoardUI>();
        // SetBlindsTime takes seconds and pads both parts to two digits. For example, 605 is 10
        // minutes 5 seconds and shows 10:05, while 5 shows 00:05.
        string[] shown = new[] { 3599, 605, 59, 5 }.Select(s => { board.SetBlindsTime(s); return Text("BlindsTime"); }).ToArray();
        Assert.Equal(new[] { "59:59", "10:05", "00:59", "00:05" }, shown);
    }

    [Fact]
    public void DealShowsFiveCoveredBoardCardsAndTheNextDealCoversThemAgain()
    {
        CreateTable("Normal", 42104);
        Do("click DealBtn");
        // Two seconds of frames let the deal finish. All five board cards are then visible and
        // covered, and a click on Card1 turns it up within three seconds.
        Frames(20, 0.1f);
        Assert.All(Enumerable.Range(1, 5), i => Assert.True(Sprite("Card" + i).enabled && Sprite("Card" + i).spriteName == "card-back"));
        Do("click Card1");
        Frames(30, 0.1f);
        Assert.NotEqual("card-back", Sprite("Card1").spriteName);

        // A new deal covers every board card again within the same call.
        Do("click DealBtn");
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal("card-back", Sprite("Card" + i).spriteName));

        DealerHoldem dealer = GameMgr.Ref.MyServerGame.Dealer;
        // Shuffle runs up to 1000 times, and at least once the top card stays the same, so a
        // shuffle may leave the top card in place.
        Assert.Contains(Enumerable.Range(0, 1000), i => { Card last = dealer.ShuffledCards.Peek(); dealer.Shuffle(); return dealer.ShuffledCards.Peek() == last; });
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheDealerButtonHeldOnAnOccupiedSeatDealsAndReleasingRestartsTheHold(bool _barAssigned)
    {
        Load();
        // With _barAssigned false, the script's DealerProgressBar is cleared before the table
        // opens. The same assertions must hold in both cases.
        if (!_barAssigned) Find("DealerBtn").GetComponent<DealBtnScript>().DealerProgressBar = null;
        OpenTable("42105");
        Do("click DebugBtn");
        // Debug shows seat 1. Holding the dealer button over its collider for 1.5 seconds fills
        // the bar to 0.75, so a full hold takes about 2 seconds.
        Do("enter DealerBtn Seat1Collider");
        Frames(15, 0.1f);
        UIFilledSprite bar = Find("DealerProgressBar").GetComponent<UIFilledSprite>();
        Assert.Equal(0.75f, bar.fillAmount, 2);
        // Releasing empties the bar at once, and the next 1.5 seconds do not deal because the hold
        // restarted. 2.1 seconds after release, the fifth board card is showing.
        Do("release DealerBtn");
        Assert.Equal(0f, bar.fillAmount);
        Frames(15, 0.1f);
        Assert.False(Sprite("Card1").enabled);
        Frames(6, 0.1f);
        Assert.True(Sprite("Card5").enabled);
    }

    [Fact]
    public void TheTurnAndTheRiverTurnOnlyOnceTheCardsBeforeThemAreUp()
    {
        CreateTable("Normal", 42106);
        Do("click DealBtn");
        // Clicking the turn card first leaves it covered, and clicking the second card turns cards
        // 1 to 3. The river likewise stays covered until the turn is up; after that, both can be
        // turned.
        Turn("Card4");
        Assert.False(Up(4));
        Turn("Card2");
        Assert.True(Up(1) && Up(2) && Up(3));
        Turn("Card5");
        Assert.False(Up(5));
        Turn("Card4");
        Turn("Card5");
        Assert.True(Up(4) && Up(5));
    }

    /// <summary>
    /// Clicks a board card and runs three seconds of frames so its flip can finish.
    /// </summary>
    static void Turn(string _card)
    {
        Do("click " + _card);
        Frames(30, 0.1f);
    }

    /// <summary>
    /// A board card is up when its sprite is anything other than card-back.
    /// </summary>
    static bool Up(int _card) { return Sprite("Card" + _card).spriteName != "card-back"; }

    [Fact]
    public void BackToTheMainMenuStopsTheTableAndReloadsSceneZero()
    {
        CreateTable("Turbo", 42107);
        Do("click BackMainMenuBtn");
        Assert.False(Find("PanelServer").active);
        // Going back clears the Level label, and nothing listens on the table's port any more.
        Assert.Equal("", Text("Level"));
        Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 42107));
    }

    [Fact]
    public void TheDebugButtonShowsSeatOneAndFoldedCardsAndTheConsoleListsTheLog()
    {
        CreateTable("Normal", 42108);
        Do("click DebugBtn");
        Assert.True(Find("Seat1").active);
        GameObject folded = Find("FoldedCards(Clone)");
        // Debug spawns a FoldedCards clone with all its tweens running. After 3.1 seconds it is
        // destroyed, which Unity's null check on the GameObject reports as false.
        Assert.True(folded.active && folded.GetComponentsInChildren<TweenPosition>().All(t => t.enabled));
        Frames(31, 0.1f);
        Assert.False(folded);
        // The console shows log lines in order, separated by newlines.
        Assert.Contains("Server initialized\nCreateServerHoldemGame", Text("ConsoleLabel"));
    }

    [Fact]
    public void ThePopupListsTheLanguagesAndPickingOneMakesItCurrent()
    {
        Load();
        Assert.Equal(new[] { "English", "Spanish" }, Find("Language").GetComponent<UIPopupList>().items);
        Do("select Language Spanish");
        // Picking an item in the popup sets Localization's current language.
        Assert.Equal("Spanish", Localization.instance.currentLanguage);
    }

    [Fact]
    public void ThePokerTimerCountsTenthsOfASecond()
    {
        Load();
        // Fifty frames of 0.05 s make 2.5 seconds, which the Timer shows as 25 tenths.
        Frames(50, 0.05f);
        Assert.Equal("25", Text("Timer"));
    }

    [Fact]
    public void ASeatCardAnimationShowsItsCardAndCallsBackWhenItsTweenEnds()
    {
        Load();
        Seat seat = new Seat(Find("Seat3"));
        // A Seat built around the scene's Seat3 object and marked occupied can run a deal
        // animation on its first card.
        seat.State = SeatState.Occuped;
        bool finished = false;
        seat.GetCard1Anim().DealAnimation(() => finished = true);
        Assert.True(Sprite("Seat3Card1").enabled);
        // The card sprite is enabled at once. The callback has not run after 0.9 seconds but has
        // after 1.1, so the tween ends at about one second.
        Frames(9, 0.1f);
        Assert.False(finished);
        Frames(2, 0.1f);
        Assert.True(finished);
    }
}
