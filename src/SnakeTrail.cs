/*
 * Tints a snake's trail particles and trail renderer with that snake's palette color once Init is
 * given the snake.
 */
using UnityEngine;

public class SnakeTrail : MonoBehaviour
{
    public TrailRenderer TrailRenderer;

    public ParticleSystem ParticleSystem;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init(Snake i_Snake)
    {
        Color tempColor = GameConfiguration.Instance.Color.Colors[i_Snake.ColorIndex];

        if (ParticleSystem != null)
        {
            var tempMain = ParticleSystem.main;
            tempMain.startColor = tempColor;
        }

        if (TrailRenderer != null)
        {
            // Each end keeps its existing alpha and takes only the snake color's RGB.
            tempColor.a = TrailRenderer.startColor.a;
            TrailRenderer.startColor = tempColor;
            tempColor.a = TrailRenderer.endColor.a;
            TrailRenderer.endColor = tempColor;
        }
    }
}
