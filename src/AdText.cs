/*
 * Serializable pair of a keyword string and a destination URL string.
 */
using System;

[Serializable]
public class AdText
{
    public string keyword;
    public string destUrl;
}
