/*
 * Lists three normalization modes: linear, logarithmic or histogram equalization.
 */
namespace IESLights
{
    public enum NormalizationMode
    {
        Linear,
        Logarithmic,
        EqualizeHistogram
    }
}
