public enum ResolutionType
{
    Screen_Normal,
    Screen_Large_IphoneX,
    Screen_Large_Ipad
}
