/*
 * Popup that reacts to snake-eats-snake events. Only when the first snake, the eater, is the
 * player does it write the second snake's name, play the eat sound and start the scale animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyEatenPanel : EffectPanel
{
    public Text Text;

    protected override void start()
    {
        base.start();

        Snake.SnakeEatSnakeListeners += snakeEatSnakeCallback;
    }

    protected override void onDestroy()
    {
        base.onDestroy();
        Snake.SnakeEatSnakeListeners -= snakeEatSnakeCallback;
    }

    void snakeEatSnakeCallback(Snake i_SnakeA, Snake i_SnakeB)
    {
        if (i_SnakeA.TypeSnake == Snake.SnakeType.Player)
        {
            Text.text = string.Format("{0} was Eaten", i_SnakeB.Name);
            MKSingletonMB<MKAudioManager>.Instance.PlaySound("PlayerEatSnake", 1f);
            startAnimation();
        }
    }

}
