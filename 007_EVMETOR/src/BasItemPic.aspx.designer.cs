public partial class ProCode_Bas_BasItemPic
{
    protected global::Controls_UCPictureUpload upLoadImg;
}
