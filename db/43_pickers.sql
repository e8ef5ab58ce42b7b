-- Pickers and picture control: the columns their ISHOP4 members read and write beyond the EF model.

-- 007 UCPictureUpload (PageName "AppItem") -> BDItemInfoBll.UpdatePhotoInfoApp: the picture of an App item, as
-- t_bd_item_info.item_picture holds it for an item.
alter table dbo.t_bd_appitem_info add column if not exists item_picture text;
