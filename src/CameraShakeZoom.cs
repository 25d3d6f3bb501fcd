using UnityEngine;
using DG.Tweening;

/// <summary>
/// Zoom камеры и ее отдаление.
/// </summary>
public class CameraShakeZoom : MonoBehaviour
{
    /// <summary>
    /// Вкл выкл.
    /// </summary>
    public bool IsWork;
    /// <summary>
    /// Время зума.
    /// </summary>
    public float ZoomTime;
    /// <summary>
    /// Коэфициент увеличения поля зрения.
    /// </summary>
    public float Zoom;

    /// <summary>
    /// Камера.
    /// </summary>
    private Camera m_Camera;
    /// <summary>
    /// Первоначальное поле зрения камеры.
    /// </summary>
    private float m_OriginFov;

    /// <summary>
    /// Старт.
    /// </summary>
    private void Start()
    {
        m_Camera = Camera.main;
        m_OriginFov = m_Camera.fieldOfView;
        Snake.BoostActivatedListeners += boostActivatedCallback;
        Snake.BoostStopListeners += boostStopCallback;
    }

    /// <summary>
    /// Метод вызывается при уничтожении объекта.
    /// </summary>
    private void OnDestroy()
    {
        Snake.BoostActivatedListeners -= boostActivatedCallback;
        Snake.BoostStopListeners -= boostStopCallback;
    }

    /// <summary>
    /// Обновление.
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// Метод вызывается при активации буста.
    /// </summary>
    /// <param name="i_Snake">Змейка.</param>
    private void boostActivatedCallback(Snake i_Snake)
    {
        if (IsWork && i_Snake.TypeSnake == Snake.SnakeType.Player)
        {
            m_Camera.DOFieldOfView(Zoom * m_OriginFov, ZoomTime);
        }
    }

    /// <summary>
    /// Метод вызывается при окончании буста.
    /// </summary>
    /// <param name="i_Snake">Змейка.</param>
    private void boostStopCallback(Snake i_Snake)
    {
        if (IsWork && i_Snake.TypeSnake == Snake.SnakeType.Player)
        {
            m_Camera.DOFieldOfView(m_OriginFov, ZoomTime);
        }
    }
}
