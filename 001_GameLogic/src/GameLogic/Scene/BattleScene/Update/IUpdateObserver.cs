/*
 * Declares one parameterless OnUpdate callback that implementing objects must provide.
 */
namespace GameLogic.Scene.BattleScene.Update
{
    /// <summary>
    /// 更新时需要调用的接口
    /// </summary>
    public interface IUpdateObserver
    {
        void OnUpdate();
    }
}
