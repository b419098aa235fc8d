/// バトルダイアログのLOG種別(サーバーのlog_typeをそのまま持つ)
public enum DIALOG_LOG_TYPE_ID
{
}
