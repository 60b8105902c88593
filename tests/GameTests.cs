using UnityEngine;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void FirstTapFadesTheTipAndJumpsRight()
    {
        Run("tap 0 5");
        Assert.True(Get<Rigidbody2D>("Player").velocity.x > 0f);
        Run("wait 15");
        Assert.Null(Find("Tip"));
        Assert.True(Find("Player").transform.position.x > 0f);
    }
}
