/// <summary>
/// 新手引导步骤(GuideManange.guideIndex 的取值)
/// </summary>
public enum GuideIndex
{
    /// <summary>
    /// Values start at 0, so guide_1 is 0 and guide_18 is 17.
    /// </summary>
    guide_1, guide_2, guide_3, guide_4, guide_5, guide_6, guide_7, guide_8, guide_9,
    guide_10, guide_11, guide_12, guide_13, guide_14, guide_15, guide_16, guide_17, guide_18
}
