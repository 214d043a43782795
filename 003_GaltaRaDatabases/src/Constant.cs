using System;
using System.IO;

namespace GaltaRa.Databases
{
    /// <summary>
    /// Constant gồm các giá trị mà ta sẽ không/ không nên thay đổi giá trị trong lúc chương trình đang chạy
    /// </summary>
    /// Ngoài các giá trị mặc định hệ thống mới có quyền chỉnh sửa được giá trị của nó
    /// Chỉ nên định nghĩa giá trị không đổi tại đây, giá trị nào có thể biến động phải định nghĩa ở nơi khác
    /// Thay đổi giá trị định nghĩa trong class này trong lúc thực thi có thể gây lỗi cho các chương trình khác phụ thuộc vào nó
    internal static class Constant
    {
        
        #region [CONSTANT]

        /// <summary>
        /// Thư mục chính lưu dữ liệu chương trình
        /// </summary>
        public static string GALTARA_FOLDER = Path.Combine(
            Environment.GetEnvironmentVariable("PROGRAMDATA"), "GaltaRa");

        /// <summary>
        /// Rebuilds the path from PROGRAMDATA instead of reusing GALTARA_FOLDER, so it stays under
        /// that folder only while both read the same variable. Fields are static, not const, so
        /// they are read once when the class is first used.
        /// </summary>
        public static string GALTARA_FOLDER_DATABASE = Path.Combine(
            Environment.GetEnvironmentVariable("PROGRAMDATA"), "GaltaRa","Database");
        #endregion
    }
}
