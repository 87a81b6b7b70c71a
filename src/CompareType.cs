/*
 * Comparison operators, each tagged with its symbol through a Description attribute that can be
 * read back by reflection.
 */
using System;
using System.ComponentModel;

/// <summary>
/// Comparison type
/// </summary>
public enum CompareType
{
    [Description("<")]
    LessThan,
    [Description("<=")]
    LessThanOrEqualTo,
    [Description("==")]
    Equals,
    [Description(">")]
    MoreThan,
    [Description(">=")]
    MoreThanOrEqualTo,
}
