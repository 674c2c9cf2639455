/*
 * Reports a riverbed piece's length along z from its main renderer's bounds, cached in one static
 * value shared by all instances.
 */
using UnityEngine;
using System;

public class Riverbed : MonoBehaviour {
    private static float s_length = -1;
    private static float CalculateLength(Renderer mainRenderer) {
        if (mainRenderer == null) {
            throw new System.ApplicationException("No renderer found!");
        }
        return mainRenderer.bounds.size.z;
    }
    
    public Renderer mainRenderer;
    public float length {
        get {
            if (s_length < 0) {
                s_length = CalculateLength(mainRenderer);
            }
            return s_length;
        }
    }
}
