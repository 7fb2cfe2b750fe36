/*
 * Holds the serializable settings for one kind of animation: whether it is used, its ease, and a
 * from and a to type for each animated property, together with the values those types read.
 * Position also carries screen edges, edge margins and a local-position flag, and font colour and
 * alpha are held separately for the top and the bottom.
 */
using System;
using UnityEngine;

/// <summary>
/// What one kind of GameObjectAnimation animates and between which values. A GameObjectAnimation
/// holds one per AnimationType, at the index of its type.
/// </summary>
[Serializable]
public class AnimationData
{
    /// <summary>
    /// Unity stores serialized enums by their integer value, so inserting or reordering members
    /// changes which kind saved data, and index-based lookups, refer to.
    /// </summary>
    public enum AnimationType
    {
        Move,
        Scale,
        Rotate,
        exSpriteColor,
        exSpriteAlpha,
        exSpriteFontColor,
        exSpriteFontAlpha
    }

    public enum PositionType
    {
        LocalPosition,
        CurrentPosition,
        ScreenEdgeInside,
        ScreenEdgeOutside,
        RelativeVector
    }

    public enum ScaleType
    {
        Scale,
        CurrentScale,
        RelativeScale
    }

    public enum RotationType
    {
        Rotation,
        CurrentRotation
    }

    public enum ColorType
    {
        Color,
        CurrentColor
    }

    public enum AlphaType
    {
        Alpha,
        CurrentAlpha
    }

    public bool isUsed;
    public Ease ease = Ease.Linear;

    public PositionType positionFromType;
    public PositionType positionToType;
    public ScreenEdgePosition positionFromEdge;
    public ScreenEdgePosition positionToEdge;
    public Vector3 positionFrom;
    public Vector3 positionTo;
    public Vector2 edgeMarginFrom;
    public Vector2 edgeMarginTo;
    public bool compensateLocalPosition;

    public ScaleType scaleFromType;
    public ScaleType scaleToType;
    /// <summary>
    /// Scales start at one, colours at white and alphas at 1, so a fresh entry holds the unchanged
    /// look rather than zero scale or full transparency.
    /// </summary>
    public Vector3 scaleFrom = Vector3.one;
    public Vector3 scaleTo = Vector3.one;

    public RotationType rotationFromType;
    public RotationType rotationToType;
    public Vector3 rotationFrom;
    public Vector3 rotationTo;

    public ColorType colorFromType;
    public ColorType colorToType;
    public Color colorFrom = Color.white;
    public Color colorTo = Color.white;

    public AlphaType alphaFromType;
    public AlphaType alphaToType;
    public float alphaFrom = 1f;
    public float alphaTo = 1f;

    public Color fontColorFromTop = Color.white;
    public Color fontColorFromBot = Color.white;
    public Color fontColorToTop = Color.white;
    public Color fontColorToBot = Color.white;

    /// <summary>
    /// Alpha is kept for each edge, top and bottom, matching the font's two colours.
    /// </summary>
    public float fontAlphaFromTop = 1f;
    public float fontAlphaFromBot = 1f;
    public float fontAlphaToTop = 1f;
    public float fontAlphaToBot = 1f;
}
