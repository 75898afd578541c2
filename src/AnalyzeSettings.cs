using System.Drawing;
using Actify.XView3D;

namespace DraftAngleAnalysisPlugin
{
    /// <summary>
    /// What the window is doing; the frame, selection and picking handlers act on it.
    /// </summary>
    public enum Action
    {
        None,
        ReferenceFrameActivate,
        ReferenceFrameRemove,
        ReferenceFrameChanged,
        CreatePullDirection,
        PickupFrom3D,
        ChangeSelection,
        AnayzeProcess
    }

    public enum DraftAngleType { typeDelta, typeLimit, typeParting }

    public enum SelectPartType { typeAllParts, typeSelectParts, typeSelectSurfaces }

    /// <summary>
    /// Legend colours from the most negative angle to the most positive, one for each stop of the
    /// gradient bar.
    /// </summary>
    public class AnalyzeColors
    {
        public Color[] color = { Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue };
    }

    /// <summary>
    /// Analysis settings of a session. The defaults are the values the designer gives the fields.
    /// </summary>
    public class AnalyzeSettings
    {
        public DraftAngleType typeDraftAngle  = DraftAngleType.typeDelta;
        public decimal        deltaDraftAngle = 0;
        public decimal        deltaLower      = 0;
        public decimal        deltaUpper      = 0;
        public decimal        limitMin        = 0;
        public decimal        limitMax        = 0.8m;
        public bool           isGradient      = false;
        public SelectPartType typeSelParts    = SelectPartType.typeAllParts;
        public AnalyzeColors  colors          = new AnalyzeColors();
    }

    /// <summary>
    /// One node prepared for analysis, with the pull direction taken when the list was built.
    /// </summary>
    public class AnalysisSetting
    {
        public ISF_Node  originalNode;
        public bool      isProcessing;
        public bool      isShading;
        public SF_Vector pullDirectionVector;
    }
}
