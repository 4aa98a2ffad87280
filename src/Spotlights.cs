/*
 * Serializable wrappers, each holding one Light reference for inspector assignment.
 */
using UnityEngine;

[System.Serializable]
    public class RelightSpotlight
    {
        public Light RelightSpotlightsource;
    }

    [System.Serializable]
    public class BasicSpotlight
    {
        public Light BasicSpotlightsource;
    }
