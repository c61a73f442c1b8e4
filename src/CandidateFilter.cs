/*
 * Restricts an EasyDecal box projector to one receiver object. After the projector gathers its
 * candidate colliders, the handler removes every collider whose GameObject is not
 * ExclusiveReceiver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ch.sycoforge.Decal;
using ch.sycoforge.Decal.Projectors;
using ch.sycoforge.Decal.Projectors.Geometry;

[RequireComponent(typeof(EasyDecal))]
public class CandidateFilter : MonoBehaviour
{
    public GameObject ExclusiveReceiver;

    private EasyDecal decal;

    void Start()
    {
        this.decal = base.GetComponent<EasyDecal>();

        var projector = this.decal.Projector;
        // Only box projectors raise the candidate event, so other projector kinds are left
        // unfiltered.
        if (projector != null && projector is BoxProjector)
            (projector as BoxProjector).OnCandidatesProcessed += new CandidateProcessHandler(bp_OnCandidatesProcessed);
    }

    private void bp_OnCandidatesProcessed(List<Collider> colliders)
    {
        // The colliders to drop are collected first and removed afterwards, because removing from
        // a list while a foreach walks it would throw.
        var items = new List<Collider>();

        foreach (var item in colliders)
            if (!item.gameObject.Equals(ExclusiveReceiver))
                items.Add(item);

        foreach (var item in items)
            colliders.Remove(item);
    }
}
