// The tick wheel (CSTickMgr) on its own, stepped by hand, one slot a fixed step.
using GameEngine.Tick;
using Xunit;

[Collection("In-process runtime")]
public class TickTests
{
    // A callback that ends its own tick and registers the next one (as a unit's animation chain does) gets the
    // recycled tick back; the new tick can be unregistered like any other.
    [Fact]
    public void ATickRegisteredInTheCallbackOfTheTickItEndsCanBeUnregistered()
    {
        TestHost.Boot();
        CSTickMgr mgr = new CSTickMgr();
        int step = UnityEngine.Mathf.RoundToInt(UnityEngine.Time.fixedDeltaTime * 1000);
        for (int i = 0; i < 1000; i++)
            new CSTickMgr().RegisterTick(() => { }, 1000);   // takes the ticks recycled before, so the next is reused
        int fired = 0;
        CSTick first = null, next = null;
        first = mgr.RegisterTick(() => { mgr.UnRegisterTick(first); next = mgr.RegisterTick(() => fired++, 2 * step + step / 2); }, 2 * step);
        mgr.RegisterTick(() => { }, step + step / 2);         // shares the first one's slot, so its list stays
        for (int i = 0; i < 4; i++)
            mgr.OnTick();
        Assert.Same(first, next);
        mgr.UnRegisterTick(next);
        for (int i = 0; i < 20; i++)
            mgr.OnTick();
        Assert.Equal(0, fired);
    }
}
