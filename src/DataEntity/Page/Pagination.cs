namespace DataEntity.Page
{
    /// <summary>
    /// 分页实体: the page asked for, counting from 1, and its size.
    /// </summary>
    public class Pagination
    {
        public int Current { get; set; }

        public int PageSize { get; set; }
    }
}
