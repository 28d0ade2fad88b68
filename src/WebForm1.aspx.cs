/*
 * Handles an image upload page: on a button click, the posted file's extension is checked against
 * jpg, jpeg and gif, the file is saved in the upFile folder, and a 100 by 100 thumbnail named with
 * a "small" prefix is written beside it. Both images are then shown through their Image controls,
 * and a success or failure message is written to the response.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Imaging;


namespace WebApplication1
{
	public class WebForm1 : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.HtmlControls.HtmlInputFile upImage;
        protected System.Web.UI.WebControls.Button btnUp;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Image imageSource;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Image imageSmall;
        

   
	  //原图载入到image中
      System.Drawing.Image image;
      //定义生成小图空间
      System.Drawing.Image newimage;
      //定义原图的路径变量
      protected string imagePath;
      //定义图片的类型变量
      protected string imageType;
      //定义图片的名称变量
      protected string imageName;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
            // The handler is attached on every request, which lets the button's postback reach
            // btnUp_Click.
            btnUp.Click += new System.EventHandler(this.btnUp_Click);    
            this.Load += new System.EventHandler(this.Page_Load);
		}

      
  
      

      /// <summary>
      /// The type is the lowercased text after the last dot, and the name is the client path's file
      /// part, e.g. "C:\pics\Cat.JPG" gives type "jpg" and name "Cat.JPG".
      /// </summary>
      private void btnUp_Click(object sender, System.EventArgs e)
          
	 {
        
     //本section主要上传jpg和gif格式的图片
     if("" != upImage.PostedFile.FileName)
     {
     //接受上传的路径，初始化到imagePath
     imagePath = upImage.PostedFile.FileName;
     //截取子串，取出图片的类型
     imageType = imagePath.Substring(imagePath.LastIndexOf(".")+1).ToLowerInvariant(); 
     //截取子串，取得上传的图片名称
     imageName = System.IO.Path.GetFileName(imagePath);
     //判断上传图片的格式，如果非法给出相应的提示
     if("jpg" != imageType && "jpeg" != imageType && "gif" != imageType)
     {
     //非法格式的提示
     Response.Write("<script language='javascript'> alert('对不起！请您选择jpg或者gif格式的图片！');</script>");
     //退出此事件，避免产生异常消息
     return;
     }//判断图片类型的语句结束
 
    //开始捕获异常
     try
     {//定义开始
     //绑定源文件的显示控件
     string filepath = Server.MapPath("upFile"); //源文件的物理路径
     // The client's file name is used as is, so a later upload with the same name replaces the
     // earlier file and its thumbnail "upFile/smallCat.JPG".
     upImage.PostedFile.SaveAs(filepath+"/"+imageName); //保存文件到服务器
     imageSource.ImageUrl="upFile/"+imageName;	
     //加载原图片
	 image = System.Drawing.Image.FromFile(filepath+"/"+imageName);
     //创建缩略图
     newimage = image.GetThumbnailImage(100,100,callb,new System.IntPtr()); 
     newimage.Save(Server.MapPath("upFile")+"/small"+imageName); //保存小图
     image.Dispose();  //释放文件与Image实例的关联
     newimage.Dispose();
     imageSmall.ImageUrl="upFile/small"+imageName; //绑定小文件显示控件
     Response.Write("上传成功!");
     
     }//语句段结束

     catch
     {
       // The image field is still null if the failure came before FromFile.
       if(image != null) image.Dispose();  //出错时也释放原图，免得文件被占用
       Response.Write("上传失败!");
     } //异常的捕获

   } //初始条件结束

 }//处理事件的方法结束

      /// <summary>
      /// Passed to GetThumbnailImage as its abort callback; it is never assigned, so null is what
      /// gets passed.
      /// </summary>
      private System.Drawing.Image.GetThumbnailImageAbort callb = null;

}
}
