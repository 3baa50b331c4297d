// Stands in for the club's back end on this machine: `dotnet run --project stubs/Server` serves on
// http://127.0.0.1:5080 (`-- --Port N` for another port) until stopped.
new Server.ClubServer(args).App.Run();
