/*
 * Moves a nav-mesh agent around the local character in a repeating cycle. startSupply runs a loop
 * that repeats while the game is on. Each pass waits five seconds, sends the agent to a random
 * point within six units of the character, waits five more and plays an entry effect where the
 * agent stands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SupplyRabbit : MonoBehaviour
{
    private NavMeshAgent agent;

    private Coroutine supplyTask;

    private MainSceneController ctrl;

    protected void Awake()
    {
        ctrl = MainSceneController.current;
    }
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.enabled = true;
    }

    void Update()
    {

    }

    private IEnumerator doSupplyTask()
    {
        float interval = 5;
        while (MainSceneController.current.isGaming)
        {
            yield return new WaitForSeconds(interval);

            redirect();
            yield return new WaitForSeconds(5);

            StartCoroutine(createSupply());
        }
    }
    private void redirect()
    {
        // The offset has zero height, so the destination keeps the character's own height.
        Vector2 v2 = UnityEngine.Random.insideUnitCircle * 6f;
        Vector3 dest = new Vector3(v2.x, 0, v2.y);
        Vector3 p = Character.current.transform.position + dest;
        agent.enabled = true;
        agent.SetDestination(p);
        agent.Resume();
    }
    private IEnumerator createSupply()
    {
        Vector3 pos = transform.position;

        GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "SupplyEnterEffect");
        if (prefab != null)
        {
            GameObject efx = GameObject.Instantiate(prefab);
            efx.transform.position = pos;
            Destroy(efx, 2.0f);            
        }

        yield return new WaitForSeconds(0.5f);
    }

    public void startSupply()
    {
        supplyTask = StartCoroutine(doSupplyTask());
    }
    public void stopSupply()
    {
        // Stopping ends only the loop; effect coroutines already started run to their end.
        if (supplyTask != null)
        {
            StopCoroutine(supplyTask);
        }
    }
}
