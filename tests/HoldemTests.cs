/*
 * Checks the Holdem rules object directly, without loading a scene. It covers the level-one blinds
 * of each BlindType schedule, what late levels return, that level 0 is not a key, when turbo antes
 * start, and the deck that InitCards fills and OpenDeck returns.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using MyServer;
using Xunit;

public class HoldemTests
{
    [Fact]
    public void EachScheduleStartsAtItsLevelOneAndKeepsItsLastBlindPastTheEnd()
    {
        Blind regular = new Holdem(BlindType.Regular).GetBlind(1), cash = new Holdem(BlindType.Cash).GetBlind(1);
        Blind turbo = new Holdem(BlindType.Turbo).GetBlind(1);
        Assert.Equal(new[] { 20, 40, 10 }, new[] { regular.Sb, regular.Bb, regular.Minutes });
        Assert.Equal(new[] { 50, 100, 60 }, new[] { cash.Sb, cash.Bb, cash.Minutes });
        Assert.Equal(new[] { 25, 50, 5, 0 }, new[] { turbo.Sb, turbo.Bb, turbo.Minutes, turbo.Ante });

        Holdem holdem = new Holdem(BlindType.Regular);
        // Levels 26 and 40 give the very same Blind object, whose small blind is 40000, so levels
        // beyond the schedule reuse its last entry.
        Assert.Same(holdem.GetBlind(26), holdem.GetBlind(40));
        Assert.Equal(40000, holdem.GetBlind(40).Sb);
        Assert.Throws<KeyNotFoundException>(() => holdem.GetBlind(0));
    }

    [Fact]
    public void TurboAntesBeginAtLevelFour()
    {
        Holdem turbo = new Holdem(BlindType.Turbo);
        Assert.Equal(0, turbo.GetBlind(3).Ante);
        Assert.Equal(10, turbo.GetBlind(4).Ante);
    }

    [Fact]
    public void TheDeckHoldsFiftyTwoDistinctCardsAndACardTakenFromItIsNotFound()
    {
        Holdem holdem = new Holdem(BlindType.Regular);
        holdem.InitCards();
        Stack<Card> deck = holdem.OpenDeck();
        Assert.Equal(52, deck.Select(c => c.Id).Distinct().Count());
        Assert.Equal(52, deck.Select(c => c.Suit + "" + c.Weight).Distinct().Count());

        // GetCard resolves only cards still in the deck. The popped card's id throws, while the
        // new top still resolves to that same object.
        Card dealt = deck.Pop();
        Assert.Throws<KeyNotFoundException>(() => holdem.GetCard(dealt.Id));
        Assert.Same(deck.Peek(), holdem.GetCard(deck.Peek().Id));
    }
}
