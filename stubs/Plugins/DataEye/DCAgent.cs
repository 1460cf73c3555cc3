// Stand-in for the DataEye analytics SDK (DCAgent, DCAccount): an analytics service, so the
// stand-in accepts the calls and records nothing.
public class DCAgent
{
    private static readonly DCAgent s_instance = new DCAgent();

    public static DCAgent getInstance()
    {
        return s_instance;
    }

    public void initWithAppIdAndChannelId(string appId, string channelId)
    {
    }
}

public class DCAccount
{
    public static void login(string accountId)
    {
    }

    public static void logout()
    {
    }
}
