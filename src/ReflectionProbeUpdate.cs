/*
 * Re-renders a non-baked reflection probe about every 25 seconds, moving it 35 units above the
 * player first, but only when followPlayer is set and the probe is enabled.
 */
using UnityEngine;
using Tenkoku.Core;
using Tenkoku.Effects;

public class ReflectionProbeUpdate : MonoBehaviour
{

    UnityEngine.ReflectionProbe probe;
    private float nextUpdateTime = 25;
    public bool followPlayer;
    GameObject player;
    TenkokuModule tenkoku_module;

    void Start()
    {
        probe = this.gameObject.GetComponent<ReflectionProbe>();
       
        nextUpdateTime = 25;
        probe.farClipPlane = 100;
        probe.hdr = false;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        // While time is sped up, the countdown runs 60 times faster, so a refresh comes after
        // about 25 / 60 ≈ 0.42 scaled seconds instead of 25.
        if (Time.timeScale > 1)
        {
            nextUpdateTime -= Time.deltaTime * 60;
        }
        else
        {
            nextUpdateTime -= Time.deltaTime;
        }


        if (probe.mode != UnityEngine.Rendering.ReflectionProbeMode.Baked)
        {
            if (followPlayer == true)
            {
                if (nextUpdateTime <= 0)
                {
                    // While the probe is disabled the timer stays at or below zero, so the probe
                    // renders on the first frame it is enabled again.
                    if (this.probe.enabled == true)
                    {
                        this.transform.position = player.transform.position + new Vector3(0, 35, 0);
                        this.probe.RenderProbe();
                        nextUpdateTime = 25;
                    }
                }
            }
        }
    }
}
