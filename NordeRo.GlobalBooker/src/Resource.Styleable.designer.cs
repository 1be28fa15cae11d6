namespace NordeRo.GlobalBooker {
    
    
    /// <summary>
    ///  A class that provides convenient access to optimized access to the underlying resources in your application.
    /// </summary>
    public partial class Resource {
        
        public partial class Styleable {
            
            public static int[] BookingSettingsView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int BookingSettingsView_fillColor = 0;
            
            public static int BookingSettingsView_innerFillColor = 1;
            
            public static int[] BottomView = new int[] {
                    2132082689};
            
            public static int BottomView_fillColor = 0;
            
            public static int[] CircleView = new int[] {
                    2132082689};
            
            public static int CircleView_fillColor = 0;
            
            public static int[] ContactNumberIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int ContactNumberIconView_fillColor = 0;
            
            public static int ContactNumberIconView_innerFillColor = 1;
            
            public static int[] CreditStatusView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int CreditStatusView_fillColor = 0;
            
            public static int CreditStatusView_innerFillColor = 1;
            
            public static int[] DisclaimerIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int DisclaimerIconView_fillColor = 0;
            
            public static int DisclaimerIconView_innerFillColor = 1;
            
            public static int[] DismissView = new int[] {
                    2132082689};
            
            public static int DismissView_fillColor = 0;
            
            public static int[] DownArrowView = new int[] {
                    2132082689};
            
            public static int DownArrowView_fillColor = 0;
            
            public static int[] EmailIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int EmailIconView_fillColor = 0;
            
            public static int EmailIconView_innerFillColor = 1;
            
            public static int[] EmailShareView = new int[] {
                    2132082689,
                    2132082692};
            
            public static int EmailShareView_fillColor = 0;
            
            public static int EmailShareView_shareFillColor = 1;
            
            public static int[] FacebookLoginIconView = new int[] {
                    2132082688,
                    2132082693};
            
            public static int FacebookLoginIconView_buttonColor = 0;
            
            public static int FacebookLoginIconView_textColor = 1;
            
            public static int[] FacebookShareView = new int[] {
                    2132082689,
                    2132082692};
            
            public static int FacebookShareView_fillColor = 0;
            
            public static int FacebookShareView_shareFillColor = 1;
            
            public static int[] FavouriteView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int FavouriteView_fillColor = 0;
            
            public static int FavouriteView_innerFillColor = 1;
            
            public static int[] FriendsView = new int[] {
                    2132082689};
            
            public static int FriendsView_fillColor = 0;
            
            public static int[] HomeFavouriteView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int HomeFavouriteView_fillColor = 0;
            
            public static int HomeFavouriteView_innerFillColor = 1;
            
            public static int[] InfoIconView = new int[] {
                    2132082690};
            
            public static int InfoIconView_infoIconColor = 0;
            
            public static int[] LocationPinView = new int[] {
                    2132082689};
            
            public static int LocationPinView_fillColor = 0;
            
            public static int[] LoginIconView = new int[] {
                    2132082689};
            
            public static int LoginIconView_fillColor = 0;
            
            public static int[] MessageShareView = new int[] {
                    2132082689,
                    2132082692};
            
            public static int MessageShareView_fillColor = 0;
            
            public static int MessageShareView_shareFillColor = 1;
            
            public static int[] NotificationSettingsView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int NotificationSettingsView_fillColor = 0;
            
            public static int NotificationSettingsView_innerFillColor = 1;
            
            public static int[] OrView = new int[] {
                    2132082693,
                    2132082694};
            
            public static int OrView_textColor = 0;
            
            public static int OrView_viewColor = 1;
            
            public static int[] PasswordIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int PasswordIconView_fillColor = 0;
            
            public static int PasswordIconView_innerFillColor = 1;
            
            public static int[] PrivacyPolicyIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int PrivacyPolicyIconView_fillColor = 0;
            
            public static int PrivacyPolicyIconView_innerFillColor = 1;
            
            public static int[] PromocodeIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int PromocodeIconView_fillColor = 0;
            
            public static int PromocodeIconView_innerFillColor = 1;
            
            public static int[] RateAppIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int RateAppIconView_fillColor = 0;
            
            public static int RateAppIconView_innerFillColor = 1;
            
            public static int[] RidePayView = new int[] {
                    2132082689};
            
            public static int RidePayView_fillColor = 0;
            
            public static int[] SearchView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int SearchView_fillColor = 0;
            
            public static int SearchView_innerFillColor = 1;
            
            public static int[] SignupIconView = new int[] {
                    2132082689};
            
            public static int SignupIconView_fillColor = 0;
            
            public static int[] TermsNConditionsIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int TermsNConditionsIconView_fillColor = 0;
            
            public static int TermsNConditionsIconView_innerFillColor = 1;
            
            public static int[] TopView = new int[] {
                    2132082689};
            
            public static int TopView_fillColor = 0;
            
            public static int[] TwitterShareView = new int[] {
                    2132082689,
                    2132082692};
            
            public static int TwitterShareView_fillColor = 0;
            
            public static int TwitterShareView_shareFillColor = 1;
            
            public static int[] UserIconView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int UserIconView_fillColor = 0;
            
            public static int UserIconView_innerFillColor = 1;
            
            public static int[] WorkFavouriteView = new int[] {
                    2132082689,
                    2132082691};
            
            public static int WorkFavouriteView_fillColor = 0;
            
            public static int WorkFavouriteView_innerFillColor = 1;
            
            private Styleable() {
            }
        }
        
        public class Xml {
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
            
            public static int image_share_filepaths = 2131951616;
            
            public static int network_security_config = 2131951617;
            
            public static int xamarin_essentials_fileprovider_file_paths = 2131951618;
        }
    }
}
