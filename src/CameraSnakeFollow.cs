using UnityEngine;

/// <summary>
/// Слежка за змейкой.
/// </summary>
public class CameraSnakeFollow : MonoBehaviour
{
    /// <summary>
    /// Змейка.
    /// </summary>
    public Transform Snake;
    /// <summary>
    /// Финиш.
    /// </summary>
    public Transform Finish;
    /// <summary>
    /// Вкл выкл.
    /// </summary>
    public bool IsWork;

    /// <summary>
    /// Старая позиция змейки по зет.
    /// </summary>
    private float m_OldSnakePositionZ;
    /// <summary>
    /// Разница позиции.
    /// </summary>
    private Vector3 m_DeltaPosition;

    /// <summary>
    /// Старт.
    /// </summary>
    private void Start()
    {
        m_OldSnakePositionZ = Snake.position.z;
        m_DeltaPosition = transform.position - Snake.position;
    }

    /// <summary>
    /// Последний запуск.
    /// </summary>
    private void LateUpdate()
    {
        if (Snake.position.z > m_OldSnakePositionZ && IsWork)
        {
            m_OldSnakePositionZ = Snake.position.z;
            transform.position = new Vector3(transform.position.x, transform.position.y, Snake.position.z + m_DeltaPosition.z);
            if (transform.position.z - m_DeltaPosition.z > Finish.position.z)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, Finish.position.z + m_DeltaPosition.z);
            }
        }
    }
}
