using UnityEngine;

//ゲーム状態の管理(今は使うメンバーなし)
public class GameStatusMng : MonoBehaviour
{
}
