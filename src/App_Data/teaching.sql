-- 课程教学网站的 SQLite 表结构 (run.sh 在数据库文件不存在时用 sqlite3 执行)
CREATE TABLE T_Course (c_id TEXT PRIMARY KEY, c_name TEXT, c_characteristic TEXT, c_team TEXT, c_book TEXT, c_outlineaddr TEXT);
CREATE TABLE T_Teacher (work_id TEXT PRIMARY KEY, t_name TEXT, psw TEXT);
CREATE TABLE T_Student (stu_id TEXT PRIMARY KEY, stu_name TEXT, psw TEXT);
CREATE TABLE T_ArrangeCourse (id INTEGER PRIMARY KEY AUTOINCREMENT, term TEXT, class_name TEXT, work_id TEXT);
CREATE TABLE T_Notice (id INTEGER PRIMARY KEY AUTOINCREMENT, Headline TEXT, N_Content TEXT, Uploader TEXT, Up_Time DATETIME);
CREATE TABLE T_Question (id INTEGER PRIMARY KEY AUTOINCREMENT, Headline TEXT, Q_Content TEXT, Uploader TEXT, Up_Time DATETIME);
CREATE TABLE T_Answer (id INTEGER PRIMARY KEY AUTOINCREMENT, Q_id INTEGER, A_Content TEXT, Uploader TEXT, Up_Time DATETIME);
CREATE TABLE T_CourseResource (id INTEGER PRIMARY KEY AUTOINCREMENT, chapter TEXT, file_type TEXT, file_name TEXT);
