/// <summary>
/// Key names for the remote config values of the Android cross promotion.
/// </summary>
public class RemoteConfigConstant
{
	public const string key_store_url_android = "cross_promo_store_android";
	public const string key_image_url_android = "cross_promo_image_android";
	public const string key_icon_url_android = "cross_promo_icon_android";
	public const string key_show_bool_android = "cross_promo_show_android";
}
