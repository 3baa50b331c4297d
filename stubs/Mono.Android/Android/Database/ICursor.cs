// Stands in for Mono.Android's Android.Database.ICursor: rows of a query, read column by column.
namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();

        bool MoveToNext();

        int GetColumnIndex(string columnName);

        int GetInt(int columnIndex);

        string GetString(int columnIndex);
    }
}
