using Xunit;

public class FishingTests : Play
{
    [Fact]
    public void Catch()
    {
        Do("tap"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.idle), log.ToString());
        Do("tap"); Do("seconds 1"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.found), game.ins.state_now + log.ToString());
        Do("tap"); Do("release");
        Assert.True(Until(() => game.ins.state_now == game.state.fight), game.ins.state_now + log.ToString());
        while (game.ins.state_now == game.state.fight) { Do("tap"); Do("release"); Do("frames 3"); }
        Assert.True(Until(() => game.ins.state_now == game.state.shot || game.ins.state_now == game.state.wait), game.ins.state_now + log.ToString());
        System.Console.WriteLine(log.ToString());
    }
}
