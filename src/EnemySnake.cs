/*
 * AI snake that dodges EnemyBox obstacles it meets in its trigger. The first box to enter starts a
 * coroutine that waits three end-of-frame yields and then plans a lane. When a box exits, every
 * tracked box in the same z row is dropped and the lane is planned again. Planning takes the
 * nearest row of boxes and blocks the lanes holding boxes whose ColorIndex differs from the
 * snake's. It then tweens x into a random free lane with DOTween. m_IndexPosNow remembers the
 * chosen lane, so the snake stays put while that lane is still free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemySnake : Snake
{
    public float VelocityX;
    List<EnemyBox> m_Enemies;
    private Tweener m_MoveTween;
    private bool m_PlayerDistance;
    /// <summary>
    /// -99 marks "no lane chosen yet": lanes run from 0 to RowCellCount-1, so the first plan can
    /// never match it.
    /// </summary>
    private int m_IndexPosNow = -99;
    
    public override SnakeType TypeSnake
    {
        get => SnakeType.Enemy;
    }
    
    protected override void start()
    {
        Name = GameConfiguration.Instance.Names.GetNewName();
        base.start();
        m_Enemies = new List<EnemyBox>();
        VelocityZ.Kof = GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof;
    }

    protected override void update()
    {
        base.update();
    }
    
    private void OnTriggerEnter(Collider other)
    {
        EnemyBox box = other.gameObject.GetComponent<EnemyBox>();
        if (m_Enemies != null && box!=null)
        {
            m_Enemies.Add(box);
            // Only the first box starts planning; later boxes just join the list that the pending
            // plan will read.
            if (m_Enemies.Count == 1)
            {
                StartCoroutine(startAICoroutine());
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        EnemyBox box = other.gameObject.GetComponent<EnemyBox>();
        if (box != null)
        {
            bool isExist = false;
            for (int i = 0; i < m_Enemies.Count; i++)
            {
                // Boxes are matched by z distance under 1, not by identity, so a box leaving at
                // z=50 also removes tracked boxes at 49.5 and 50.8.
                if (Mathf.Abs(m_Enemies[i].transform.position.z - box.transform.position.z) < 1f)
                {
                    isExist = true;
                    m_Enemies.RemoveAt(i);
                    // Steps back so the element shifted into slot i by RemoveAt is not skipped.
                    i--;
                }
            }

            if (isExist)
            {
                moveToSafePlace();
            }
        }
    }

    private void moveToSafePlace()
    {
        List<EnemyBox> boxFirst = new List<EnemyBox>();
        if (m_Enemies.Count > 0)
        {
            // Collects the nearest row: the lowest-z box plus any within 1 unit of it. For boxes
            // at z 20, 20.4 and 35, boxFirst gets the first two.
            EnemyBox minBox = m_Enemies[0];
            foreach (EnemyBox box in m_Enemies)
            {
                if (box.transform.position.z < minBox.transform.position.z)
                {
                    minBox = box;
                }
            }
            boxFirst.Add(minBox);
            foreach (EnemyBox box in m_Enemies)
            {
                if (box.gameObject.GetInstanceID() != minBox.gameObject.GetInstanceID())
                {
                    if (Mathf.Abs(box.transform.position.z - minBox.transform.position.z) < 1f)
                    {
                        boxFirst.Add(box);
                    }
                }
            }
        }

        List<int> indexFreePos = new List<int>();
            
        // With no tracked boxes, boxFirst is empty and every lane counts as free.
        for (int i = 0; i < GameConfiguration.Instance.Grid.RowCellCount; i++)
        {
            bool isFreePos = true;
            for (int j = 0; j < boxFirst.Count; j++)
            {
                // A lane is blocked only by a box of a different color; a box matching the snake's
                // ColorIndex leaves its lane free.
                if (boxFirst[j].GridIndexX == i && boxFirst[j].ColorIndex != ColorIndex)
                {
                    isFreePos = false;
                    break;
                }
            }

            if (isFreePos)
            {
                indexFreePos.Add(i);
            }
        }
                
        if (gameObject.activeSelf && indexFreePos.Count > 0)
        {
            bool isCanMove = true;
            foreach (int indexItem in indexFreePos)
            {
                // If the current lane is still free, no move is made, so the snake does not jitter
                // between free lanes.
                if (indexItem == m_IndexPosNow)
                {
                    isCanMove = false;
                }
            }

            if (isCanMove)
            {
                int moveIndex = indexFreePos[Random.Range(0, indexFreePos.Count)];
                // The width of 1.2 adds random jitter within the cell while keeping a 1.2-wide
                // body inside it.
                float targetPosX = GameConfiguration.Instance.Grid.GetPosX(moveIndex, 1.2f);
                
                if (m_MoveTween != null)
                {
                    // Killing the running tween stops two tweens from driving x at once.
                    m_MoveTween.Kill();
                }

                // Duration is distance divided by speed: moving from x=0 to 2.4 with VelocityX 4
                // takes 0.6 s.
                m_MoveTween = transform.DOMoveX(targetPosX, Mathf.Abs(targetPosX - transform.position.x) / VelocityX).OnComplete(moveComplete);
                
                m_IndexPosNow = moveIndex;
            }
        } else if (gameObject.activeSelf)
        {
            StartCoroutine(startAICoroutine());
        }
    }

    private void moveComplete()
    {
        m_MoveTween = null;
    }
    
    /// <summary>
    /// The delay gives boxes entering in the same or the next few frames time to be added to
    /// m_Enemies before lanes are judged.
    /// </summary>
    private IEnumerator startAICoroutine()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        moveToSafePlace();
    }

    protected override void gameStartCallback()
    {
        base.gameStartCallback();
    }

    protected override void gameOverCallback(bool i_IsGameWin)
    {
        base.gameOverCallback(i_IsGameWin);
    }


}
