/*
 * Spawns a random box prefab once per second while GameMgr.started is set. Each box appears at a
 * random point inside the axis-aligned region spanned by posA and posB, and takes the fall speed
 * and lifetime that GameMgr sets for the chosen difficulty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxInsCtrl : MonoBehaviour
{

    //箱子实例化范围定义变量
    public Transform posA;
    public Transform posB;

    public GameObject[] boxes;
    public float downSpeed = 0;
    public float longTime;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitIns(1));
    }

    private void InsBoxes()
    {
        //实例化箱子
        GameObject box = Instantiate(boxes[Random.Range(0, boxes.Length)], //随机选择箱子
                                          new Vector3(Random.Range(posA.position.x, posB.position.x), //位置设置
                                                      Random.Range(posA.position.y, posB.position.y),
                                                      Random.Range(posA.position.z, posB.position.z)),
                                                    Quaternion.identity);
        // Box.Start has not run yet when Instantiate returns, so these values are in place before
        // its lifetime coroutine reads longTime.
        box.GetComponent<Box>().downSpeed = downSpeed;
        box.transform.localScale *= 5f;
        box.GetComponent<Box>().longTime = longTime;
    }

    IEnumerator WaitIns(int seconds)
    {
        while (true)
        {
            if (GameMgr.started)
            {
                InsBoxes();
            }
            yield return new WaitForSeconds(seconds);
        }

    }
}
