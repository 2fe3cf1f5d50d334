namespace SnapAndTapCollage.GeneralService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="GeneralService.IGeneralService")]
    public interface IGeneralService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IGeneralService/PostCollage", ReplyAction="http://tempuri.org/IGeneralService/PostCollageResponse")]
        System.IAsyncResult BeginPostCollage(SnapAndTapCollage.GeneralService.PostCollageRequest request, System.AsyncCallback callback, object asyncState);
        
        SnapAndTapCollage.GeneralService.PostCollageResponse EndPostCollage(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IGeneralService/GetNewestCollages", ReplyAction="http://tempuri.org/IGeneralService/GetNewestCollagesResponse")]
        System.IAsyncResult BeginGetNewestCollages(SnapAndTapCollage.GeneralService.GetNewestCollagesRequest request, System.AsyncCallback callback, object asyncState);
        
        SnapAndTapCollage.GeneralService.GetNewestCollagesResponse EndGetNewestCollages(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IGeneralService/GetCollagesByName", ReplyAction="http://tempuri.org/IGeneralService/GetCollagesByNameResponse")]
        System.IAsyncResult BeginGetCollagesByName(SnapAndTapCollage.GeneralService.GetCollagesByNameRequest request, System.AsyncCallback callback, object asyncState);
        
        SnapAndTapCollage.GeneralService.GetCollagesByNameResponse EndGetCollagesByName(System.IAsyncResult result);
    }
}
