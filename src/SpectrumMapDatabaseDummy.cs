/*
 * Subclass of SpectrumMapDatabase that adds nothing; construction loads map data just as the base
 * does.
 */
using UnityEngine;

public class SpectrumMapDatabaseDummy : SpectrumMapDatabase
    {
    public SpectrumMapDatabaseDummy(SpectrumMapSimpleTextParser parser)
        : base(parser) {
        
    }
}
