/*
 * Spawns waves of random visitor prefabs near this object once startGame unpauses it. Because
 * currenttimer starts at 999999, the first unpaused frame spawns at once. Later waves follow every
 * timer seconds, and the interval shrinks by 3% per wave until it is 1 or less. Each time the
 * interval falls below 5, 2.5 and 1.5 seconds, both wave bounds drop by one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class VisitorSpawner : MonoBehaviour
{

    public bool pause;
    public float timer;
    private float currenttimer;
    public int minVisitors;
    public int maxVisitors;
    public List<GameObject> visitorList;
    private int stage = 0;

    private void Start()
    {
        pause = true;
        currenttimer = 999999;
    }

    private void Update()
    {
        if (!pause)
        {
            currenttimer += Time.deltaTime;

            if (currenttimer > timer)
            {
                // The wave size is drawn once. The integer upper bound is exclusive, hence +1 so that
                // maxVisitors can occur.
                for (int i = 0, size = UnityEngine.Random.Range(minVisitors, maxVisitors + 1); i < size; i++)
                {
                    // Each visitor is offset up to 3 units on x and z from the spawner, at the
                    // spawner's height.
                    Vector3 spawnPosition = new Vector3(UnityEngine.Random.Range(-3.0f, 3.0f), 0.0f, UnityEngine.Random.Range(-3.0f, 3.0f));
                    Instantiate(visitorList[UnityEngine.Random.Range(0, visitorList.Count)], transform.position + spawnPosition, Quaternion.identity);
                }

                currenttimer = 0;
                if (this.timer > 1.0f)
                {
                    // For example, 10 seconds becomes 9.7, then about 9.41.
                    this.timer = this.timer * 0.97f;
                }
            }
        }

        // These checks also run while paused, and each fires at most once because stage only
        // rises.
        if(this.stage == 0 && this.timer < 5.0f)
        {
            this.minVisitors -= 1;
            this.maxVisitors -= 1;
            this.stage += 1;
        }
        if (this.stage == 1 && this.timer < 2.5f)
        {
            this.minVisitors -= 1;
            this.maxVisitors -= 1;
            this.stage += 1;
        }
        if (this.stage == 2 && this.timer < 1.5f)
        {
            this.minVisitors -= 1;
            this.maxVisitors -= 1;
            this.stage += 1;
        }
    }

    public void startGame()
    {
        pause = false;
    }
}
