using UnityEngine;

namespace GameLogic.Scene.BattleScene
{
}
