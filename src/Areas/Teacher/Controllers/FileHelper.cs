/*
 * Saves one uploaded file into a folder under the site root, and serves a file from the course
 * outline folder for download. Upload resolves the target to a full path and, through
 * IsUnderFolder, refuses any path that falls outside the site root. The result string is either an
 * alert script or a short message.
 */
using System.Web;
using System.Web.Mvc;

namespace xxx课程教学网站.Areas.Teacher.Controllers
{
    //用于上传文件
    public class FileHelper : Controller
    {
        public string Upload(string classify_addr)
        {
            //判断文件数量是否为0
            if (Request.Files.Count == 0)
            {
                return "<script>alert('上传失败')</script>";
            }
            //检查文件的大小是否为0，如果为0表示没有上传文件
            HttpPostedFileBase file = Request.Files[0];
            if (file.ContentLength == 0)
            {
                return "文件字节为0";
            }
            //指定文件存储的目录
            string dir = Server.MapPath("/") + classify_addr;
            //获取上传的文件名
            string filename = System.IO.Path.GetFileName(file.FileName);
            //合并路径
            string path = System.IO.Path.GetFullPath(dir + filename);
            if (!IsUnderFolder(Server.MapPath("/"), path))
            {
                return "<script>alert('上传失败')</script>";
            }
            //保存文件
            file.SaveAs(path);
            return "<script>alert('上传成功')</script>";
        }

        /// <summary>
        /// The root is trimmed and one separator is appended, so C:\site becomes C:\site\ and a
        /// sibling folder such as C:\site2\x fails the prefix test.
        /// </summary>
        private static bool IsUnderFolder(string baseDir, string fullPath)
        {
            string root = System.IO.Path.GetFullPath(baseDir).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, System.StringComparison.OrdinalIgnoreCase);
        }

        [HttpPost]
        //下载文件
        public FileResult DownFile(string id)
        {
            // GetFileName keeps only the last segment of id, so a value such as a/b.txt is looked
            // up as b.txt in the outline folder.
            string path = Server.MapPath("~/Uploads/c_outline/" + System.IO.Path.GetFileName(id));//计算出绝对路径
            return File(path, "text/plain", id);
        }
    }
}
