using UnityEngine;
using Xunit;

// NGUI stand-in: a window of the game clicked through UICamera as the Player does, and the NGUI rules the jobs rest on.
public class NguiTests
{
    static GameObject Show(string view)
    {
        Runtime.Reset();
        GameObject go = (GameObject)Object.Instantiate(Views.Parse(view, "test"));
        Runtime.Step(Runtime.FrameStep);
        return go;
    }

    [Fact]
    public void LoginMessageBox_OkClickedAsThePlayerDoes_ClearsTheMessageAndClosesTheWindows()
    {
        Show("Login\n" +
            "  ServerListWnd\n" +
            "  MessageBox\n" +
            "    Label : UILabel(text=未能在本地找到对应的账号记录)\n" +
            "    OkBtn : SCR_MBOkBtn(_serverListWnd=ServerListWnd, _parent=MessageBox)\n");
        UILabel message = GameObject.Find("/Login(Clone)/MessageBox/Label").GetComponent<UILabel>();
        TestHost.Run("click /Login(Clone)/MessageBox/OkBtn");
        Assert.Equal("", message.text);
        Assert.DoesNotContain("MessageBox", TestHost.Show());
        Assert.DoesNotContain("ServerListWnd", TestHost.Show());
    }

    [Fact]
    public void GridPlacesChildrenByCellSizeWhenRepositionNowIsSet()
    {
        GameObject grid = Show(
            "Grid : UIGrid(cellWidth=100, cellHeight=50, maxPerLine=2)\n" +
            "  A\n" +
            "  B\n" +
            "  C [inactive]\n");
        Assert.Equal(new Vector3(100, 0, 0), grid.transform.FindChild("B").localPosition);
        grid.transform.FindChild("C").gameObject.SetActive(true);
        grid.GetComponent<UIGrid>().repositionNow = true;
        Runtime.Step(Runtime.FrameStep);
        Assert.Equal(new Vector3(0, -50, 0), grid.transform.FindChild("C").localPosition);
    }

    [Fact]
    public void TweenMovesOverItsDurationThenRunsOnFinished()
    {
        GameObject go = Show("Box");
        int finished = 0;
        TweenPosition tp = TweenPosition.Begin(go, 0.5f, new Vector3(100, 0, 0));
        tp.SetOnFinished(() => finished++);
        Runtime.RunFor(0.25f, false);
        Assert.InRange(go.transform.localPosition.x, 20f, 80f);
        Assert.Equal(0, finished);
        Runtime.RunFor(0.5f, false);
        Assert.Equal(new Vector3(100, 0, 0), go.transform.localPosition);
        Assert.Equal(1, finished);
        Assert.False(tp.enabled);
    }
}
