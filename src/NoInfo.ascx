<%@ Control Language="C#" %>
<div class="noinfo">Select a subnode to see its records.</div>
