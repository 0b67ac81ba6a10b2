// Stand-in for the Android host: android.database.ICursor.
namespace Android.Database
{
    public interface ICursor : Runtime.IJavaObject
    {
        void Close();

        int GetColumnIndexOrThrow(string columnName);

        int GetInt(int columnIndex);

        long GetLong(int columnIndex);

        string GetString(int columnIndex);

        bool MoveToFirst();

        bool MoveToNext();
    }
}
