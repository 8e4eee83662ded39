using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class JobTests
{
    public JobTests() => Game.Start();

    [Fact]
    public void StartRunsAwakeAndStart()
    {
        Game.Play("");
        Assert.NotNull(InputManager.Instance);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Contains("[sound] Ambiance", Game.Output.ToString());
        Assert.Contains("[sound] Cave", Game.Output.ToString());
    }

    [Fact]
    public void LatestKeyOfAPairWins()
    {
        Vector2 Movement(string keys)
        {
            Game.Play(keys);
            return InputManager.Instance.GetPlayerMovement();
        }
        Assert.Equal(new Vector2(0, 1), Movement("w"));
        Assert.Equal(new Vector2(0, -1), Movement("w s"));
        Assert.Equal(new Vector2(0, 1), Movement("w"));
        Assert.Equal(Vector2.zero, Movement(""));
        Assert.Equal(new Vector2(0.7f, 0.7f), Movement("w d"));
    }
}
